/*
 * Draws an editor wire box showing how an iPhone or iPad screen of the chosen pixel size fits this
 * camera's orthographic view, reaching from the camera plane to its far clip distance.
 */
using UnityEngine;

public class TouchWrap : MonoBehaviour
{
    public enum EDisplayArea
    {
        EDA_IPhone,
        EDA_IPad,
    }

    public EDisplayArea displayArea = EDisplayArea.EDA_IPad;

    Vector3 newSize = Vector3.zero;

    void Update()
    {
    }

   

    void DrawArea(EDisplayArea area)
    {
        Vector3 size = Vector3.zero;

        switch (area)
        {
            case EDisplayArea.EDA_IPad:
                size.x = 1024;
                size.y = 768;
                break;


            case EDisplayArea.EDA_IPhone:
                size.x = 960;
                size.y = 640;
                break;
        }

        size.z = 1000;

        Gizmos.matrix = transform.localToWorldMatrix;

        float szY = camera.orthographicSize;

        // World units per pixel, from matching the screen height to the view height:
        // orthographicSize 5 and iPad height 768 give 10/768, so the 1024-pixel width becomes
        // about 13.3 units.
        float px = (szY * 2) / size.y;

        newSize.x = size.x * px;
        newSize.y = size.y * px;
        newSize.z = camera.far;

        Gizmos.color = Color.white;

        Gizmos.DrawWireCube(Vector3.forward * newSize.z * 0.5f, newSize);

    }

    private void OnDrawGizmos()
    {
        DrawArea(displayArea);

    }
}
