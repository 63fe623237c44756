using System.Collections.Generic;
using System.Globalization;
using Common;
using Common.Messenger;
using HybridCLR;
using SimpleJSON;
using UnityEngine;
using UnityEngine.Networking;

public class Main : MonoBehaviour
{
    public static MonoHandle Handle;
    public static JSONNode JsonNode;
    
    // 资源的服务器商定版本号，用来保证应用对应的服务器是否是对应的
    public static string commonVersion;
    
    public static string CommonTxts = "b_body_1";

    public static ResLoadType resLoadType = ResLoadType.Editor;

    private enum LoadImageErrorCode
    {
        OK = 0,
        BAD_IMAGE = 1,
        NOT_IMPLEMENT = 2, // 不支持
        AOT_ASSEMBLY_NOT_FIND = 3, // aot assembly不在已加载的 aot assmbly列表中
        HOMOLOGOUS_ONLY_SUPPORT_AOT_ASSEMBLY = 4,
        HOMOLOGOUS_ASSEMBLY_HAS_LOADED = 5, // 同源assmbly已经加载过了，不能再加载同源assembly
    }
    void AuditSwitch(bool audit)
    {
    }
    
    void VNLoadDllUIFix()
    {
        // UI Root/Camera/LoadDllUI(Clone)/Panel/Anchor_B/ProgressBar
        GameObject progressBar = GameObject.Find("UI Root/Camera/LoadDllUI(Clone)/Panel/Anchor_B/ProgressBar");
        if (progressBar)
        {
            progressBar.SetActive(true);
        }
    }

    // Use this for initialization
    void Start()
    {
        CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("en-US");
        Application.targetFrameRate = 60;
        Debug.Log("=======start hotfix=53=======");

        // 审核模式开关
        AuditSwitch(false);
        
        var ugsdkObj = GameObject.Find("DraritoSDK");
        if (ugsdkObj == null)
        {
            var obj = new GameObject("DraritoSDK");
            obj.AddComponent<DraritoSDK>();
        }
        else
        {
            if (ugsdkObj.GetComponent<DraritoSDK>() == null)
            {
                ugsdkObj.AddComponent<DraritoSDK>();
            }
        }
        DraritoSDKManager.Singleton.Init();

        LoadMetadataForAOTAssembly();

        DontDestroyOnLoad(gameObject);

        GetUpdateInfo();
        WebQueue.Singleton.Add("1", WebQueue.SendType.Statistic);
    }

    /// <summary>
    /// 为aot assembly加载原始metadata， 这个代码放aot或者热更新都行。
    /// 一旦加载后，如果AOT泛型函数对应native实现不存在，则自动替换为解释模式执行
    /// </summary>
    public void LoadMetadataForAOTAssembly()
    {
#if !UNITY_EDITOR
        // 可以加载任意aot assembly的对应的dll。但要求dll必须与unity build过程中生成的裁剪后的dll一致，而不能直接使用原始dll。
        // 我们在BuildProcessor_xxx类中添加了处理代码，这些裁剪后的dll在打包时自动被复制到 {项目目录}/HybridCLRData/AssembliesPostIl2CppStrip/{Target} 目录。

        /// 注意，补充元数据是给AOT dll补充元数据，而不是给热更新dll补充元数据。
        /// 热更新dll不缺元数据，不需要补充，如果调用LoadMetadataForAOTAssembly会返回错误
        /// 
        List<string> aotMetaAssemblyFiles = new List<string>()
        {
            "mscorlib.dll",
            "UnityEngine.CoreModule.dll",
            "System.Core.dll",
        };
        foreach (var aotDllName in aotMetaAssemblyFiles)
        {
            byte[] dllBytes = LoadDll.LoadAsset<TextAsset>(aotDllName).bytes;
            // 加载assembly对应的dll，会自动为它hook。一旦aot泛型函数的native函数不存在，用解释器版本代码
            HybridCLR.LoadImageErrorCode err = RuntimeApi.LoadMetadataForAOTAssembly(dllBytes, HomologousImageMode.SuperSet);
            Debug.Log($"LoadMetadataForAOTAssembly:{aotDllName}. ret:{err}");
        }
#endif
    }

    void OnGetUpdateInfoFinished()
    {
        StartMonoHandle();
        Messenger.AddListener("RestartGame", StartMonoHandle);
    }

    /// <summary>
    /// 读取包配置，设置服务器与下载地址，并检查是否关服
    /// </summary>
    void GetUpdateInfo()
    {
        PackageInfo packaged = PackageConfig.Singleton.GetPackageInfo();

        JsonNode = JSON.Parse(packaged.ftpPackageInfo);
        resLoadType = (ResLoadType)JsonNode["resLoadType"].AsInt;
        
        commonVersion = JsonNode["commonVersion"].ToString();

        // servers列表: { "host": url， "port": port }
        string server = JsonNode["server"].ToString();
        string androidurl = (string)JsonNode["androidurl"];
        string iosurl = (string)JsonNode["iosurl"];
        // 从配置表里凑 server 列表
        ClientData.ClientServer.Singleton.UpdateData(server);

        bool isParallelMode = false;
        var arrayPara = JsonNode["parallelversion"].AsArray;
        for (int i = 0; i < arrayPara.Count; i++)
        {
            if (arrayPara[i].Value == Application.version)
            {
                isParallelMode = true;
            }
        }

        PackageConfig.Singleton.SetUrlVersion(isParallelMode, androidurl, iosurl);
        CommonTxts = (string)JsonNode["CommonTxts"];
        
        int serverStatus = JsonNode["serverStatus"].AsInt;
        if (serverStatus == 2)
        {
            // 关服
            var whitelist = JsonNode["whitelist"].AsArray;
            System.Action act = () =>
            {
                UI_SystemMessageBoxWnd.Show(Modules.UI.LocalizeScript.Notice(), Modules.UI.LocalizeScript.ServerStop(),
                    () => { Application.Quit(); }, () => { Application.Quit(); });
            };

            if (whitelist.Count > 0)
            {
                List<string> ipList = new List<string>();
                for (int i = 0; i < whitelist.Count; i++)
                {
                    ipList.Add(whitelist[i].Value.ToString());
                }
                
                WebServer.instance.GetDataByUrl(packaged.photoServer + "/ip", (_data) =>
                {
                    if (string.IsNullOrEmpty(_data.error))
                    {
                        ClientData.ClientServer.Singleton.UpdataInsideIP(_data.downloadHandler.text);
                        string ip = ClientData.ClientServer.Singleton.GetInsideIP();
                        if (ipList.Contains(ip))
                        {
                            OnGetUpdateInfoFinished();
                            return;
                        }
                    }
                    
                    // 如果上面请求失败了都会弹出关服
                    act.Invoke();
                });
                
                return;
            }
            
            act.Invoke();
            return;
        }
        
        OnGetUpdateInfoFinished();
    }

    void StartMonoHandle()
    {
        if (Handle == null)
        {
            Handle = new MonoHandle();
        }

        Handle.Start(this);
    }

    void Update()
    {
        if (Handle != null) { Handle.Update();}
    }

    void OnGUI()
    {
        if (Handle != null) { Handle.OnGUI();}
    }

    void LateUpdate()
    {
        if (Handle != null) { Handle.LateUpdate();}
    }

    void OnDestroy()
    {
        Antiaddiction.Singleton.SendUserAction(0);
    }

    void OnApplicationQuit()
    {
    }
}
