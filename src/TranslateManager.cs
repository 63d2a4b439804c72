using UnityEngine;

/// <summary>
/// Holds the translation table; LoadData must run before SetLanguageData, which picks the column
/// that GetTranslateText reads.
/// </summary>
public class TranslateManager : Singleton<TranslateManager>
{
    public TableLanguageData[] m_arrayLanguageData = null;
    SystemLanguage m_language = SystemLanguage.English;

    public void LoadData()
    {
        var textAsset = UnityEngine.Resources.Load<UnityEngine.TextAsset>("Table/language");
        m_arrayLanguageData = Newtonsoft.Json.JsonConvert.DeserializeObject<TableLanguageData[]>(textAsset.text);
    }

    public void SetLanguageData(SystemLanguage language)
    {
        m_language = language;
    }

    /// <summary>
    /// Linear scan matching the item field; the text of the current column is returned as it is,
    /// so an empty column gives an empty string and an absent key gives null.
    /// </summary>
    public string GetTranslateText(string key)
    {
        for (int i = 0, length = m_arrayLanguageData.Length; i < length; i++)
        {
            if (m_arrayLanguageData[i].item == key)
            {
                return GetColumnText(m_arrayLanguageData[i]);
            }
        }

        return null;
    }

    /// <summary>
    /// Columns follow the language list of ControlManager; German and Dutch both read DE, and any
    /// other language reads the English column.
    /// </summary>
    string GetColumnText(TableLanguageData data)
    {
        switch (m_language)
        {
            case SystemLanguage.Korean: return data.KR;
            case SystemLanguage.Japanese: return data.JP;
            case SystemLanguage.French: return data.FR;
            case SystemLanguage.Russian: return data.RU;
            case SystemLanguage.Portuguese: return data.PT;
            case SystemLanguage.German:
            case SystemLanguage.Dutch: return data.DE;
            case SystemLanguage.Spanish: return data.ES;
            case SystemLanguage.Thai: return data.TH;
            case SystemLanguage.Italian: return data.IT;
            case SystemLanguage.Indonesian: return data.ID;
            case SystemLanguage.Vietnamese: return data.VN;
            case SystemLanguage.ChineseSimplified: return data.SC;
            case SystemLanguage.ChineseTraditional: return data.TC;
            default: return data.US;
        }
    }
}
