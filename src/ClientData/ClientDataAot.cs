/*
 * Plain data holders for the login flow. CheckInfo and BindInfo are the request bodies that
 * ClientLogin serializes with JsonUtility for its query and bind web calls. DraritoSDKLoginRes
 * carries the fields handed over after an SDK login. Account is one remembered login, together
 * with the role it last reached on a server.
 */
namespace ClientData
{
    public class CheckInfo
    {
        public string UId;
        public string Token;
    }
    /// <summary>
    /// 修改绑定信息
    /// </summary>
    public class BindInfo
    {
        public string UserName;
        public string Password;
        public string UId;
        public string Token;
        /// <summary>
        /// ClientLogin.BindFacebookToDrarito always sends 4 here.
        /// </summary>
        public int UserType;
    }

    /// <summary>
    /// 登录参数同步
    /// </summary>
    public class DraritoSDKLoginRes
    {
        public string cuid;                     //cuid
        public string cuname;                       //昵称
        public string channelid;                    //pid
        public string token;
        public string email;                        //邮箱
        public string idfa;
        public string pi;
        public string adult;                        //用户类型；游客:5
        public string deviceId;


        /// <summary>
        /// True only when adult is exactly the string "5"; a null, empty or any other value counts
        /// as not a visitor.
        /// </summary>
        public bool IsVisitor()
        {
            return adult == "5";
        }
    }

    public class Account
    {
        public Account() { }

        public Account(string _name, string _password)
        {
            name = _name;
            password = _password;
        }    // func Account
        public Account(string _name, string _password, uint _serverId)
        {
            name = _name;
            password = _password;
            serverId = _serverId;
        }    // func Account
        public Account(string _name, string _password, uint _serverId, ushort roleLevel, string roleName, uint roleId)
        {
            name = _name;
            password = _password;
            serverId = _serverId;
            this.roleLevel = roleLevel;
            this.roleName = roleName;
            this.roleId = roleId;
        }    // func Account

        /// <summary>
        /// Replaces only the role snapshot; name, password and serverId are left alone, so the
        /// entry can still be found by name and server.
        /// </summary>
        public void UpdateRole(ushort roleLevel, string roleName, uint roleId)
        {
            this.roleLevel = roleLevel;
            this.roleName = roleName;
            this.roleId = roleId;
        }

        public string name;
        public string password;
        public uint serverId;

        public ushort roleLevel;
        public string roleName;
        public uint roleId;
    }
}
