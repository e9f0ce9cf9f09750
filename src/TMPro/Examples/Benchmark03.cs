/*
 * Spawns NumberOfNPC yellow "@" labels at 96 point, all at the origin, for comparing text
 * components. SpawnType picks TextMeshPro or the built-in TextMesh.
 */
using UnityEngine;
using TMPro;


namespace TMPro.Examples
{
    public class Benchmark03 : MonoBehaviour
    {
        /// <summary>
        /// A value of 0 creates TextMeshPro objects; any other value creates TextMesh objects.
        /// </summary>
        public int SpawnType;
        public int NumberOfNPC = 12;

        /// <summary>
        /// Only the TextMesh branch reads this font, so it must be set when SpawnType isn't 0.
        /// </summary>
        public Font TheFont;

        void Awake()
        {
            
        }


        // Use this for initialization
        void Start()
        {

            for (int i = 0; i < NumberOfNPC; i++)
            {
                if (SpawnType == 0) // Create TextMeshPro - Text objects
                {
                    GameObject go = new GameObject();
                    // Every object sits at the origin, so they all overlap.
                    go.transform.position = new Vector3(0, 0, 0);
                    TextMeshPro textMeshPro = go.AddComponent<TextMeshPro>();
                    textMeshPro.alignment = TextAlignmentOptions.Center;
                    textMeshPro.fontSize = 96;
                    textMeshPro.text = "@";
                    textMeshPro.color = new Color32(255, 255, 0, 255);
                }
                else
                {
                    GameObject go = new GameObject();
                    go.transform.position = new Vector3(0, 0, 0);
                    TextMesh textMesh = go.AddComponent<TextMesh>();
                    // Assigns the font's material to the renderer so that the TextMesh draws with
                    // that font's texture.
                    textMesh.GetComponent<Renderer>().sharedMaterial = TheFont.material;
                    textMesh.font = TheFont;
                    textMesh.anchor = TextAnchor.MiddleCenter;
                    textMesh.fontSize = 96;
                    textMesh.color = new Color32(255, 255, 0, 255);
                    textMesh.text = "@";
                }
            }

        }
    }
}
