/*
 * On awake, sets every shared material on this object and its children, inactive ones included, to
 * the shader of the same name that Shader.Find returns.
 */
using UnityEngine;

public class FindShader : MonoBehaviour
{

    private Renderer[] rends;

    void Awake()
    {
        rends = transform.GetComponentsInChildren<Renderer>(true);
        FindShader_CK();
    }

    void FindShader_CK()
    {
        if (rends == null || rends.Length <= 0)
        {
            return;
        }

        for (int i = 0; i < rends.Length; i++)
        {
            for (int j = 0; j < rends[i].sharedMaterials.Length; j++)
            {
                rends[i].sharedMaterials[j].shader = Shader.Find(rends[i].sharedMaterials[j].shader.name);
            }
        }
    }
}
