/*
 * Picks one of five numbered texture pairs at random on `Start`, stores the pick in
 * `TexturesNumber`, and gives copies to the background and ground materials.
 */
using UnityEngine;

public class GroundTextures : MonoBehaviour
{

    public static int TexturesNumber = 1;
    public Material bg;
    public Material ground;
    
    void Start()
    {
     int i =    Random.Range(1, 6);
        TexturesNumber = i;
        bg.mainTexture = Instantiate(Resources.Load("Textures/" + i)) as Texture2D;
        ground.mainTexture = Instantiate(Resources.Load("Textures/g" + i)) as Texture2D;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
