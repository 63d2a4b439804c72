/*
 * Wraps file access for text and binary data. Path-string overloads split a path into directory
 * and file name and forward to two-argument overloads that join them back. Text can pass through
 * TextCrypt's AES helpers, and binary data goes through BinaryFormatter. Text reads, text writes
 * and removals create the directory first when it is missing.
 */
using System.IO; 
using System.Runtime.Serialization.Formatters.Binary; 

public class FileInOut 
{ 
  public static string ReadFile(string path, bool isEncryption = false)
    {
        // Both separators are split on and rejoined with '/', so 'a\b/c.txt' gives directory
        // 'a/b/' and file 'c.txt'; the other path overloads split the same way.
        string[] arr = path.Split('/', '\\');

        string dirPath = string.Empty;

        for (int i = 0, max = arr.Length - 1; i < max; i++)
        {
            dirPath += arr[i] + '/';
        }

        string filePath = arr[arr.Length - 1];

        return ReadFile(dirPath, filePath, isEncryption);
    }

    // 텍스트 파일 읽기
    public static string ReadFile(string dirPath, string filePath, bool isEncryption = false)
    {
        // 디렉토리 있는지 체크
        CheckDirectoryEnable(dirPath);

        string strValue = string.Empty;
        // OpenOrCreate creates a missing file empty rather than throwing, so an unencrypted read
        // of a missing file returns an empty string.
        using (FileStream fileStream = new FileStream(dirPath + filePath, FileMode.OpenOrCreate))
        {
            // 파일 읽기
            using (StreamReader reader = new StreamReader(fileStream))
            {
                // Encrypted files hold the Base64 text produced by AESEncrypt256, which is decoded
                // back here.
                if (isEncryption)
                    strValue = TextCrypt.AESDecrypt256(reader.ReadToEnd());
                else
                    strValue = reader.ReadToEnd();

                reader.Close();
            }
            fileStream.Close();
        }
        return strValue;
    }

    // 텍스트 파일 쓰기
    public static void WriteFile(string path, string strWrite, bool isEncryption = false)
    {
        string[] arr = path.Split('/', '\\');

        string dirPath = string.Empty;

        for (int i = 0, max = arr.Length - 1; i < max; i++)
        {
            dirPath += arr[i] + '/';
        }

        string filePath = arr[arr.Length - 1];

        WriteFile(dirPath, filePath, strWrite, isEncryption);
    }

    // 텍스트 파일 쓰기
    public static void WriteFile(string dirPath, string filePath, string strWrite, bool isEncryption = false)
    {
        // 디렉토리 있는지 체크
        CheckDirectoryEnable(dirPath);

        // 파일 재작성시 초기화
        if (File.Exists(dirPath + filePath))
        {
            // OpenOrCreate below does not truncate, so deleting first keeps a shorter write from
            // leaving the old file's tail behind it.
            File.Delete(dirPath + filePath);
        }

        using (FileStream fileStream = new FileStream(dirPath + filePath, FileMode.OpenOrCreate))
        {
            using (StreamWriter writer = new StreamWriter(fileStream))
            {
                // 파일 쓰기
                if (isEncryption)
                    writer.Write(TextCrypt.AESEncrypt256(strWrite));
                else
                    writer.Write(strWrite);
                writer.Close();
            }
            fileStream.Close();
        }
    }

    // 디렉토리 있는지 체크
    public static bool CheckDirectoryEnable(string dirPath, bool isCreate = true)
    {
        // 디렉토리 없다면 
        DirectoryInfo di = new DirectoryInfo(dirPath);
        // With isCreate false nothing is created, and the result only reports whether the
        // directory exists.
        if (!di.Exists)
        {
            // 디렉토리 생성 옵션을 킨경우 디렉토리 생성
            if (isCreate)
            {
                di.Create();
            }
        }
        return di.Exists;
    }

    /// <summary>
    /// Unlike the other checks this has no side effect: a missing directory just yields false.
    /// </summary>
    public static bool CheckFileEnable(string dirPath, string filePath)
    {
        DirectoryInfo di = new DirectoryInfo(dirPath);
        if (!di.Exists)
            return false;

        FileInfo fi = new FileInfo(dirPath + filePath);
        return fi.Exists;
    }

    public static void RemoveFile(string path)
    {
        string[] arr = path.Split('/', '\\');

        string dirPath = string.Empty;

        for (int i = 0, max = arr.Length - 1; i < max; i++)
        {
            dirPath += arr[i] + '/';
        }

        string filePath = arr[arr.Length - 1];

        RemoveFile(dirPath, filePath);
    }

    /// <summary>
    /// Also creates the directory if it is missing, even though only a file is being removed.
    /// </summary>
    public static void RemoveFile(string dirPath, string filePath)
    {
        // 디렉토리 있는지 체크
        CheckDirectoryEnable(dirPath);

        if (File.Exists(dirPath + filePath))
        {
            File.Delete(dirPath + filePath);
        }
    }

    // 폴더 지우기
    public static void RemoveFileInDir(string dirPath)
    {
        // Deletes the directory recursively with everything in it; Directory.Delete throws when
        // the directory does not exist.
        Directory.Delete(dirPath, true);
    }

    public static void WriteBinary(string path, object data)
    {
        string[] arr = path.Split('/', '\\');

        string dirPath = string.Empty;

        for (int i = 0, max = arr.Length - 1; i < max; i++)
        {
            dirPath += arr[i] + '/';
        }

        string filePath = arr[arr.Length - 1];


        // 디렉토리 있는지 체크
        CheckDirectoryEnable(dirPath);

        WriteBinary(dirPath, filePath, data);

    }

    /// <summary>
    /// This overload does not create the directory; the path overload does that before calling it.
    /// </summary>
    public static void WriteBinary(string dir, string file, object data)
    {
        string path = dir + file;
        using (FileStream fs = File.Open(path, FileMode.OpenOrCreate))
        {
            BinaryFormatter binaryFormatter = new BinaryFormatter();
            binaryFormatter.Serialize(fs, data);
            fs.Close();
        }
    }

    public static T ReadBInary<T>(string path)
    {
        string[] arr = path.Split('/', '\\');

        string dirPath = string.Empty;

        for (int i = 0, max = arr.Length - 1; i < max; i++)
        {
            dirPath += arr[i] + '/';
        }

        string filePath = arr[arr.Length - 1];

        // 디렉토리 있는지 체크
        CheckDirectoryEnable(dirPath);

        return ReadBInary<T>(dirPath, filePath);
    }

    public static T ReadBInary<T>(string dir, string file)
    {
        string path = dir + file;

        T data = default(T);
        // A missing file yields default(T) without creating anything.
        if (File.Exists(path) == false)
        {
            data = default(T);
            return data;
        }
        using (FileStream fs = File.Open(path, FileMode.Open))
        {
            BinaryFormatter binaryFormatter = new BinaryFormatter();

            // Any deserialization or cast failure is swallowed, so a corrupt file or a wrong type
            // also yields default(T).
            try
            {
                data = (T)binaryFormatter.Deserialize(fs);
            }
            catch
            {
            }

            fs.Close();
            return data;
        }
    }
} 
