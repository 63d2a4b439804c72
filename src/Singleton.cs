/// <summary>
/// Plain lazy singleton for the managers that are no MonoBehaviour; the instance is made on the
/// first read of Instance and kept for the rest of the run.
/// </summary>
public class Singleton<T> where T : class, new()
{
    private static T instance;
    public static T Instance
    {
        get
        {
            if(instance == null) {
                instance = new T();
            }
            return instance;
        }
    }
}
