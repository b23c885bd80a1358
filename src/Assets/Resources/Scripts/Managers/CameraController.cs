/*
 * Keeps the camera centred on the board cursor at z = -10, updated every frame after Update.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public GameManager gameManager;
    void LateUpdate(){
        transform.position =  new Vector3(gameManager.boardScript.cursor.transform.position.x, gameManager.boardScript.cursor.transform.position.y, -10);
    }
}
