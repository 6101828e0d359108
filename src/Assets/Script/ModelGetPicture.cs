/*
 * When the middle mouse button is pressed, the frame held in the assigned render texture is copied
 * into a new RGB texture. That copy is encoded as PNG bytes and written to the persistent data
 * folder, and then the copy is destroyed.
 */
using UnityEngine;

namespace Assets.Script
{ 
    public class ModelGetPicture : MonoBehaviour
    {
        public RenderTexture render;
 
        Texture2D __SavePicture(int index)
        {
            // ReadPixels reads from whichever render texture is active, so the target must be made
            // active before the copy.
            RenderTexture.active = render;
            Texture2D temptexture2d = new Texture2D(render.width, render.height, TextureFormat.RGB24, false);
            temptexture2d.ReadPixels(new Rect(0, 0, render.width, render.height), 0, 0);
            temptexture2d.Apply();
             
            
            byte[] temp = temptexture2d.EncodeToPNG();
            string screenCapPath = Application.persistentDataPath + "/House" + index + ".jpg";

         
            System.IO.File.WriteAllBytes(screenCapPath, temp);
            Debug.Log(string.Format("截屏了一张照片: {0}", screenCapPath));

           
            return temptexture2d;
        }
        private void Update()
        {
            if (Input.GetMouseButtonDown(2))
            {
                // The returned texture is needed only for saving, so it is destroyed at once to
                // free its memory.
                Destroy(__SavePicture(0));
            }
        }

    }
}
