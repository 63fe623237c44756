/*
 * Wraps an Android Java plugin object, named by GameConfig, to pick an avatar image from the photo
 * library or the camera. The plugin is held in a static field, so all instances share it, and each
 * constructor call replaces it with a new one. Both methods log and return if any of the four
 * string arguments is null or empty. Otherwise they create the plugin if it is missing, then call
 * a static Java method with the object name, function name, folder, file name and size, in that
 * order.
 */
using System;
using UnityEngine;

public class NativeHandle
{
    static AndroidJavaObject _mainActivity;
    static AndroidJavaObject _plugin;

    public NativeHandle()
    {
        _plugin = new AndroidJavaObject(GameConfig.AndroidJavaObjectName_Plugin);
    }

    public void SetAvaterFromPhotoLibrary(string strObjectName, string strFuncName, string folderName, string strFileName, int size, Action pcCallBack)
    {
        if (string.IsNullOrEmpty(strObjectName) ||
            string.IsNullOrEmpty(strFuncName) ||
            string.IsNullOrEmpty(strFileName) ||
            string.IsNullOrEmpty(folderName))
        {
            Debug.Log("NativeHandle::SettingAvaterFormMobile params is invalid");
            return;
        }

        if (_plugin == null)
        {
            _plugin = new AndroidJavaObject(GameConfig.AndroidJavaObjectName_Plugin);
        }

        _plugin.CallStatic("SettingAvaterFromPhotoLibrary", new object[] { strObjectName, strFuncName, folderName, strFileName, size });
    }

    public void SetAvaterFromCamera(string strObjectName, string strFuncName, string folderName, string strFileName, int size)
    {
        if (string.IsNullOrEmpty(strObjectName) ||
            string.IsNullOrEmpty(strFuncName) ||
            string.IsNullOrEmpty(strFileName) ||
            string.IsNullOrEmpty(folderName))
        {
            Debug.Log("NativeHandle::SettingAvaterFormMobile params is invalid");
            return;
        }

        if (_plugin == null)
        {
            _plugin = new AndroidJavaObject(GameConfig.AndroidJavaObjectName_Plugin);
        }

        _plugin.CallStatic("SettingAvaterFromCamera", new object[] { strObjectName, strFuncName, folderName, strFileName, size });
    }
}
