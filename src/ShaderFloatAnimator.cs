using UnityEngine;

[RequireComponent(typeof(Renderer))]
public class ShaderFloatAnimator : MonoBehaviour
{
    public string _shaderVariable;
    public float  _value;
    private Material _material;
    private int      _shaderVariableId;

    // Use this for initialization
    void Start ()
    {
        var renderer = GetComponent<Renderer>();
        // Renderer.material returns an instance for this renderer, so other objects sharing the
        // material are unaffected.
        _material = renderer.material;
        // Caching the property ID avoids a string lookup on every frame.
        _shaderVariableId = Shader.PropertyToID(_shaderVariable);
    }

    // Update is called once per frame
    void Update ()
    {
        // Writes the value every frame so changes made from the Inspector or animation take effect
        // immediately.
        _material.SetFloat(_shaderVariableId, _value);
    }

    // The renderer's own copy of the material is not freed with the object, so it is destroyed here.
    void OnDestroy ()
    {
        Destroy(_material);
    }
}
