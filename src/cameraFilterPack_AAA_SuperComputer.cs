using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif

[ExecuteInEditMode]
[AddComponentMenu("Camera Filter Pack/AAA/Super Computer")]
public class CameraFilterPack_AAA_SuperComputer : MonoBehaviour
{
#region Variables
    public Shader SCShader;
    private float TimeX = 1.0f;
    private Vector4 ScreenResolution;
    [Range(-20f, 20f)]
    public float ShapeFormula = 10f;
    [Range(0.0f, 6f)]
    public float Shape = 1f;
    [Range(0, 1f)]
    public float _AlphaHexa = 1f;
    [Range(-4, 4)]
    public float _BorderSize = 1f;
    public Color _BorderColor = new Color(0f, 0.2f, 1f, 1f);
    public float _SpotSize = 2.5f;
    public Vector2 center = new Vector2(0.0f, 0.0f);
    public float Radius = 0.77f;
    private Material SCMaterial;
    public static float ChangeBorderSize = 1.0f;
    public static float ChangeSpotSize = 2.8f;
    public static Color ChangeBorderColor;
    public static float ChangeAlphaHexa = 1f;
    public static Color ChangeHexaColor;
    public static float ChangeValue;
    public static Vector2 Changecenter;
    public static float ChangeRadius;

    #endregion

    #region Properties
    Material material
    {
        get
        {
            if (SCMaterial == null)
            {
                SCMaterial = new Material(SCShader);
                SCMaterial.hideFlags = HideFlags.HideAndDontSave;
            }
            return SCMaterial;
        }
    }
    #endregion
    // Use this for initialization
    void Start()
    {
        Changecenter = center;
        ChangeRadius = Radius;
        ChangeValue = ShapeFormula;
        ChangeAlphaHexa = _AlphaHexa;
        ChangeBorderSize = _BorderSize;
        ChangeBorderColor = _BorderColor;
        ChangeSpotSize = _SpotSize;

        SCShader = Shader.Find("CameraFilterPack/AAA_Super_Computer");
        
        if (!SystemInfo.supportsImageEffects)
        {
            enabled = false;
            return;
        }

    }


    void OnRenderImage(RenderTexture sourceTexture, RenderTexture destTexture)
    {
        if (SCShader != null)
        {
            TimeX+=Time.deltaTime/4f; if (TimeX>100) TimeX = 0;
            material.SetFloat("_TimeX", TimeX);
            material.SetFloat("_Value", ShapeFormula);
            material.SetFloat("_Value2", Shape);
            material.SetFloat("_PositionX", center.x);
            material.SetFloat("_PositionY", center.y);
            material.SetFloat("_Radius", Radius);
            material.SetFloat("_BorderSize", _BorderSize);
            material.SetColor("_BorderColor", _BorderColor);
            material.SetFloat("_AlphaHexa", _AlphaHexa);
            material.SetFloat("_SpotSize", _SpotSize);
            material.SetVector("_ScreenResolution", new Vector4((float)sourceTexture.width, (float)sourceTexture.height, 0.0f, 0.0f));

            Graphics.Blit(sourceTexture, destTexture, material);
        }
        else
        {
            Graphics.Blit(sourceTexture, destTexture);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Application.isPlaying)
        {
            ShapeFormula = ChangeValue;
            center = Changecenter;
            Radius = ChangeRadius;
            _BorderSize = ChangeBorderSize;
            _BorderColor = ChangeBorderColor;
            _SpotSize = ChangeSpotSize;
            _AlphaHexa = ChangeAlphaHexa;
        }
    }

    void OnValidate()
    {
        ChangeValue = ShapeFormula;
        Changecenter = center;
        ChangeRadius = Radius;
        ChangeBorderSize = _BorderSize;
        ChangeBorderColor = _BorderColor;
        ChangeSpotSize = _SpotSize;
        ChangeAlphaHexa = _AlphaHexa;

    }

    void OnDisable()
    {
        if (SCMaterial)
        {
            DestroyImmediate(SCMaterial);
        }

    }


}
