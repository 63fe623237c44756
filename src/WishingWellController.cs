using System.Collections;
using ClientData;
using UnityEngine;

/// <summary>
/// The 3D wishing-well scene behind the wishing-well window: a camera drawing into the window's
/// render texture, the angel (ts) and sprite (jl) wells, one coin per well and the wish effect.
/// LoadModel builds the scene once; the window then shows a well, throws the coin and, when the
/// camera move or the coin throw is over, is told by name (SendMessage) on its own object.
/// </summary>
public class WishingWellController
{
    /// <summary>Runs the controller's timed moves.</summary>
    private class Runner : MonoBehaviour
    {
    }

    private const float CameraMoveTime = 1f;
    private const float CoinMoveTime = 1f;

    /// <summary>The wish size of the request in progress.</summary>
    public eWishingWellCallType countType;

    private GameObject root;
    private Runner runner;
    private Camera camera;
    private GameObject tsObject;
    private GameObject jlObject;
    private GameObject tsCoin;
    private GameObject jlCoin;
    private GameObject effect;
    private GameObject currentCoin;
    private Vector3 cameraStartPos;
    private Vector3 coinStartPos;

    public bool IsLoadFinished { get; private set; }

    public void LoadModel()
    {
        if (root != null)
        {
            IsLoadFinished = true;
            return;
        }
        root = new GameObject("WishingWell");
        Object.DontDestroyOnLoad(root);
        runner = root.AddComponent<Runner>();

        GameObject camObj = new GameObject("WishingWellCamera");
        camObj.transform.parent = root.transform;
        camera = camObj.AddComponent<Camera>();
        cameraStartPos = camObj.transform.localPosition;

        tsObject = CreateChild("ts");
        jlObject = CreateChild("jl");
        tsCoin = CreateChild("ts_coin", tsObject.transform);
        jlCoin = CreateChild("jl_coin", jlObject.transform);
        effect = CreateChild("eff");
        coinStartPos = tsCoin.transform.localPosition;

        ResetAll();
        IsLoadFinished = true;
    }

    public void ShowTsObject()
    {
        SetActive(tsObject, true);
        SetActive(jlObject, false);
    }

    public void ShowJlObject()
    {
        SetActive(tsObject, false);
        SetActive(jlObject, true);
    }

    public void SetCameraTargetTx(RenderTexture renderTex)
    {
        if (camera == null)
        {
            return;
        }
        camera.targetTexture = renderTex;
        camera.gameObject.SetActive(true);
    }

    public void HideCamera()
    {
        if (camera != null)
        {
            camera.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the coin of that well at its start place.
    /// </summary>
    public void ShowCoin(eWishingWellType type)
    {
        SetActive(tsCoin, false);
        SetActive(jlCoin, false);
        currentCoin = type == eWishingWellType.Sprite ? jlCoin : tsCoin;
        if (currentCoin != null)
        {
            currentCoin.transform.localPosition = coinStartPos;
            currentCoin.SetActive(true);
        }
    }

    public void SetCoinPos(Vector3 pos)
    {
        if (currentCoin != null)
        {
            currentCoin.transform.position = pos;
        }
    }

    /// <summary>
    /// Moves the camera down to the water, then calls method on receiver.
    /// </summary>
    public void DoMoveCamera(GameObject receiver, string method)
    {
        if (runner == null || camera == null)
        {
            Notify(receiver, method);
            return;
        }
        Transform cam = camera.transform;
        runner.StartCoroutine(Move(cam, cam.localPosition, cameraStartPos + new Vector3(0f, -1f, 1f), CameraMoveTime, receiver, method));
    }

    /// <summary>
    /// Throws the coin along the drag momentum into the well, then calls method on receiver.
    /// </summary>
    public void InsertCoin(Vector3 momentum, GameObject receiver, string method)
    {
        if (runner == null || currentCoin == null)
        {
            Notify(receiver, method);
            return;
        }
        Transform coin = currentCoin.transform;
        Vector3 target = coin.localPosition + new Vector3(momentum.x, momentum.y, 0f).normalized + new Vector3(0f, 0f, 2f);
        runner.StartCoroutine(Move(coin, coin.localPosition, target, CoinMoveTime, receiver, method));
    }

    public void ShowEff()
    {
        SetActive(effect, true);
        SetActive(currentCoin, false);
    }

    /// <summary>
    /// Back to the start: coins and effect hidden, camera at its place.
    /// </summary>
    public void ResetAll()
    {
        if (runner != null)
        {
            runner.StopAllCoroutines();
        }
        SetActive(tsCoin, false);
        SetActive(jlCoin, false);
        SetActive(effect, false);
        currentCoin = null;
        if (camera != null)
        {
            camera.transform.localPosition = cameraStartPos;
        }
    }

    public void Dispose()
    {
        if (root != null)
        {
            Object.Destroy(root);
        }
        root = null;
        runner = null;
        camera = null;
        tsObject = jlObject = tsCoin = jlCoin = effect = currentCoin = null;
        IsLoadFinished = false;
    }

    private GameObject CreateChild(string name, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent != null ? parent : root.transform;
        return go;
    }

    private static void SetActive(GameObject go, bool active)
    {
        if (go != null)
        {
            go.SetActive(active);
        }
    }

    private static void Notify(GameObject receiver, string method)
    {
        if (receiver != null && !string.IsNullOrEmpty(method))
        {
            receiver.SendMessage(method, SendMessageOptions.DontRequireReceiver);
        }
    }

    private static IEnumerator Move(Transform target, Vector3 from, Vector3 to, float time, GameObject receiver, string method)
    {
        float t = 0f;
        while (t < time && target != null)
        {
            t += Time.deltaTime;
            target.localPosition = Vector3.Lerp(from, to, Mathf.Clamp01(t / time));
            yield return null;
        }
        Notify(receiver, method);
    }
}
