/*
 * Replaces each shared material's shader on this renderer with whatever Shader.Find returns for
 * its name.
 */
using UnityEngine;

public class FindShader : MonoBehaviour {


    void Awake()
    {
        Renderer r = GetComponent<Renderer>();
        foreach (Material mat in r.sharedMaterials)
        {
            mat.shader = Shader.Find(mat.shader.name);
        }
    }
}
