/*
 * Opens the configured URL through the platform, skipping null or empty values.
 */
using UnityEngine;

public class OpenUrlBehavior : MonoBehaviour
{
    public string url;
    
    public void OpenURL()
    {
        if (!string.IsNullOrEmpty(url))
        {
            Application.OpenURL(url);
        }
    }
}
