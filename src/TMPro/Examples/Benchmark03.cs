/*
 * Creates NumberOfNPC objects at the origin in Start, each showing a yellow "@" at size 96, for
 * comparing two text components. SpawnType 0 adds a TextMeshPro component. Any other value adds a
 * legacy TextMesh drawn with TheFont and its material, which then must be assigned.
 */
using UnityEngine;

namespace TMPro.Examples
{
    public class Benchmark03 : MonoBehaviour
    {
        public int SpawnType = 0;
        public int NumberOfNPC = 12;
        public Font TheFont;


        void Awake()
        {

        }


        // Start is called before the first frame update
        void Start()
        {
            for (int i = 0; i < NumberOfNPC; i++)
            {
                // Checked on every pass, so all objects use the same kind of text.
                if (SpawnType == 0)
                {
                    GameObject go = new GameObject();
                    // All objects are stacked on the same point.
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

                    TextMesh textMesh = (TextMesh)go.AddComponent(typeof(TextMesh));
                    // The renderer's material is set to the font's material so the glyphs draw
                    // with that font's texture.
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
