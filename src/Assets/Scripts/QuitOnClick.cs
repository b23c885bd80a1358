using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif
public class QuitOnClick : MonoBehaviour
{

    public QuitOnClick()
    {
    }

	public void Quit()
	{
		#if UNITY_EDITOR
		UnityEditor.EditorApplication.isPlaying = false;
                #else
                Application.Quit();
                #endif
		
	}
}
