/*
 * Loads a spirit model under a new holder object and renders it with its own camera into a
 * temporary 512x512 render texture. Each instance takes a number from a static counter and is
 * placed at number*20 on x, so instances sit apart. BeginLoad starts the model load. When loading
 * completes, the model is reparented, moved to the UIModel layer and given its camera, and only
 * then is the callback run, so spiritCamera and camera stay null until then. Update forwards to
 * the model, and Destroy releases the texture, camera, model and holder.
 */
using UnityEngine;


// 天神模型
public class UISpirit
{
    public Transform Root
    {
        get
        {
            // Caches the spirit's transform on first read.
            if (modelTrans == null)
            {
                modelTrans = model.SpiritObject.transform;
            }
            return modelTrans;
        }
    }

    private static uint counter;
    private Transform parent;
    private Room.RoomSpirit model;
    private System.Action loadFinish;
    public uint number;
    public GameObject spiritCamera;
    private RenderTexture rtt;
    private uint curSpiritID;
    private Transform modelTrans;
    public Camera camera;
    private int cameraFieldOfView = SpiritFieldOfView;
    /// <summary>
    /// Field of view used unless the editing/trial constructor supplies another.
    /// </summary>
    const int SpiritFieldOfView = 28;

    // 创建默认天神
    public UISpirit(Transform par, uint spiritID)
    {
        InitData(par, spiritID);
        model = new Room.RoomSpirit(spiritID, parent);
    }

    // 显示编辑时天神/天赋试用
    public UISpirit(Transform par, string assestName, uint spiritID, int cameraFieldOfView)
    {
        this.cameraFieldOfView = cameraFieldOfView;
        InitData(par, spiritID);
        model = new Room.RoomSpirit(spiritID, parent, assestName);
    }

    private void InitData(Transform par, uint spiritID)
    {
        // The counter is static and only ever incremented, so the third spirit created is placed
        // at x 60, y 100.
        counter++;
        number = counter;
        curSpiritID = spiritID;
        GameObject go = NGUITools.AddChild(par.gameObject);
        go.name = spiritID.ToString();
        parent = go.transform;
        parent.localPosition = new Vector3(number * 20, 100, 0);
    }

    public void BeginLoad(System.Action callback)
    {
        loadFinish = callback;
        model.BeginLoad(OnLoadComplete);
    }
    private void OnLoadComplete()
    {
        Transform trans = model.SpiritObject.transform;
        trans.parent = parent;
        trans.localPosition = Vector3.zero;
        trans.localRotation = Quaternion.identity;
        trans.localScale = Vector3.one;
        // Puts the whole holder hierarchy on the UIModel layer, which is included in the camera's
        // culling mask below.
        Common.CommonFunc.SetLayer(parent.gameObject, (int)Common.CameraLayer.UIModel);
        CreateCamera();
        if (loadFinish != null)
        {
            loadFinish();
        }
    }

    private void CreateCamera()
    {
        spiritCamera = new GameObject(curSpiritID + "Camera");
        spiritCamera.transform.parent = parent;
        spiritCamera.transform.localPosition = new Vector3(0, 0.3f, 2);
        spiritCamera.transform.localScale = Vector3.one;
        // The camera looks at half the configured model height above the model's origin; for
        // example, a height of 1.6 gives a target 0.8 up.
        Vector3 heightVec = new Vector3(0, model.ConfigData.f_SpiritModeHeight * 0.5f, 0);
        spiritCamera.transform.LookAt(model.SpiritObject.transform.position + heightVec);
        Camera mCamera = spiritCamera.AddComponent<Camera>();
        camera = mCamera;
        mCamera.clearFlags = CameraClearFlags.SolidColor;
        // A clear background with alpha 0 lets the UI behind show through the texture.
        mCamera.backgroundColor = new Color(0, 0, 0, 0);
        mCamera.depth = -2;
        mCamera.cullingMask = 1 << (int)Common.CameraLayer.UIModel | 1 << (int)Common.CameraLayer.Default;
        mCamera.fieldOfView = cameraFieldOfView;
        mCamera.nearClipPlane = 0.1f;
        mCamera.farClipPlane = 10;

        // The texture comes from Unity's temporary pool and goes back through ReleaseTemporary in
        // DestroyCamera.
        rtt = RenderTexture.GetTemporary(512, 512, 24);
        rtt.antiAliasing = 2;
        rtt.filterMode = FilterMode.Bilinear;
        rtt.wrapMode = TextureWrapMode.Clamp;
        mCamera.targetTexture = rtt;
    }

    private void DestroyCamera()
    {
        if (rtt != null)
        {
            RenderTexture.ReleaseTemporary(rtt);
            rtt = null;
        }
        if (spiritCamera != null)
        {
            Object.Destroy(spiritCamera);
            spiritCamera = null;
        }
    }

    public void Update()
    {
        model.Update();
    }

    public void Destroy()
    {
        DestroyCamera();
        // The model is set to null after it is destroyed, so the instance is finished after this
        // call.
        model.Destroy();
        model = null;
        Object.Destroy(parent.gameObject);
    }
}
