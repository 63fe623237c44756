/*
 * Lets the player turn a shark model by dragging and keeps that turn in step with other players
 * through the shared dream-island client data. On this client's turn, drags rotate the model
 * locally and send its y angle every 60 drag events, plus once at drag end if the last movement
 * wasn't sent. Otherwise, server rotation replies and the bite-finish event set a start and end
 * rotation that Update eases towards frame by frame. Clicks are turned into a ray from a dedicated
 * camera and broadcast for the room to handle.
 */
using Common;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

public class UI_DILandSharkDrag : MonoBehaviour
{
    /// <summary>
    /// Camera cached after it is first found by scene path; the lookup is retried on each access
    /// while it is still missing.
    /// </summary>
    static Camera s_camera;
    /// <summary>
    /// Static, so every instance of this component shares one drag counter.
    /// </summary>
    static int dragTime = 0;
    int synTime = 60;
    Transform SharkModel;
    bool isSend;

    Quaternion startRotation;
    Quaternion endRotation;

    float rorationTimeStep = 1;

    float finalStep = 1;

    public static Camera eyuCamera
    {
        get
        {
            if (!s_camera)
            {
                GameObject obj = GameObject.Find("DanceRoot/Main Camera/eyuCamera");
                if (obj)
                {
                    s_camera = obj.GetComponent<Camera>();
                }
            }
            return s_camera;
        }
    }

    void Start()
    {
        CSingleton<ClientData.ClientDreamIsLand>.Singleton.BiteRotateRes += RotateShark;
        CSingleton<ClientData.ClientDreamIsLand>.Singleton.BiteFinish += SharkBack;
    }

    void OnDestroy()
    {
        CSingleton<ClientData.ClientDreamIsLand>.Singleton.BiteRotateRes -= RotateShark;
        CSingleton<ClientData.ClientDreamIsLand>.Singleton.BiteFinish -= SharkBack;
    }
    /// <summary>
    /// Scales the screen position into a 1080 by 720 space before casting the ray: a click at (960,
    /// 540) on a 1920 by 1080 screen becomes (540, 360).
    /// </summary>
    void OnClick()
    {
        Vector3 mousePos =  Input.mousePosition;
        mousePos = new Vector3(1080 * mousePos.x / Screen.width, 720 * mousePos.y / Screen.height, 0);
        Ray ray = eyuCamera.ScreenPointToRay(mousePos);
        Common.Messenger.Messenger<Ray>.Broadcast("RoomOnClickRay", ray);
    }

    /// <summary>
    /// Ignored while clicks are locked. Each call turns the model by half the horizontal delta in
    /// the opposite direction, so delta.x 10 turns it by -5 degrees about the up axis. isSend is
    /// cleared so OnDragEnd knows whether the latest movement was sent.
    /// </summary>
    void OnDrag(Vector2 delta)
    {
        if (!CSingleton<ClientData.ClientDreamIsLand>.Singleton.CanClick)
        {
            Debug.Log("It's not your turn,please wait for others");
            return;
        }

        isSend = false;
        if (!SharkModel)
        {
            SharkModel = GameObject.Find("DanceRoot/Main Camera/eyuCamera/Shark").transform;
        }
        SharkModel.Rotate(Vector3.up, -delta.x * 0.5f);
        // Sends on every 60th drag event and resets the counter to 0 after each send.
        if(++dragTime == synTime)
        {
            isSend = true;
            dragTime = 0;
            CSingleton<ClientData.ClientDreamIsLand>.Singleton.SendMsgDreamIsLandBiteRotate(SharkModel.transform.localEulerAngles.y);
        }
    }

    /// <summary>
    /// Sends the final angle only if the last drag event did not already send it.
    /// </summary>
    private void OnDragEnd()
    {
        if (!isSend && SharkModel != null)
        {
            CSingleton<ClientData.ClientDreamIsLand>.Singleton.SendMsgDreamIsLandBiteRotate(SharkModel.transform.localEulerAngles.y);
            isSend = true;
        }
    }

    /// <summary>
    /// Skipped on this client's turn, when local drags already move the model. Otherwise it sets up
    /// an ease from the current rotation to the server's y angle, which Update completes over about
    /// ten frames.
    /// </summary>
    private void RotateShark(float offset)
    {
        if (CSingleton<ClientData.ClientDreamIsLand>.Singleton.CanClick)
        {
            return;
        }
        if (!SharkModel)
        {
            SharkModel = GameObject.Find("DanceRoot/Main Camera/eyuCamera/Shark").transform;
        }
        startRotation = SharkModel.localRotation;
        endRotation = Quaternion.Euler(new Vector3(0, offset, 0));
        rorationTimeStep = 0;
    }

    /// <summary>
    /// Runs whatever the turn, easing the shark back to a y angle of 180 over two frames.
    /// </summary>
    private void SharkBack(System.Collections.Generic.List<ClientData.DreamIslandBiteFinish> res)
    {
        if (!SharkModel)
        {
            SharkModel = GameObject.Find("DanceRoot/Main Camera/eyuCamera/Shark").transform;
        }
        startRotation = SharkModel.localRotation;
        endRotation = Quaternion.Euler(new Vector3(0, 180, 0));
        finalStep = 0;
    }

    /// <summary>
    /// rorationTimeStep grows by 0.1 per frame and finalStep by 0.5, and each is reset to 0 to
    /// start an ease. Both start at 1, so nothing moves until one is reset. If both are running,
    /// the second assignment decides that frame's rotation.
    /// </summary>
    void Update()
    {
        if (rorationTimeStep < 1)
        {
            rorationTimeStep += 0.1f;
            SharkModel.localRotation = Quaternion.Lerp(startRotation, endRotation, rorationTimeStep);
        }
        if(finalStep< 1)
        {
            finalStep += 0.5f;
            SharkModel.localRotation = Quaternion.Lerp(startRotation, endRotation, finalStep);
        }
    }
}
