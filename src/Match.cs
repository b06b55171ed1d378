using UnityEngine;

// The matchmaker's log, on the same GameObject as SimpleMatchMaker
public class Match : MonoBehaviour
{
    public void Log(string log)
    {
        Debug.Log(log);
    }

    public void LogError(string log)
    {
        Debug.LogError(log);
    }
}
