/*
 * Client for a remote account service that covers guest login, account login, registration,
 * binding a guest to an account, security questions, password changes, third-party login and token
 * updates. Every public request method first calls IsInit, then builds a request. That request is
 * either a form dictionary that GenMd5 signs and GetHttpWebRequest encodes, or a JSON body sent by
 * GetHttpWebRequestJson. The method then blocks until the whole response has been read. Each
 * response goes either to the generic callback (through IsGenericReturn) or is parsed into a typed
 * result for the success callback. Init must run before the Set methods because they write into
 * _config, and IsInit stays false until address, language, secret and id are all non-empty.
 * Login-type results are stored in the process-wide SdkLoginInfCache, which BindAccount later
 * reads for the guest name and token.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using UnityEngine;

namespace Drarito
{
	/// <summary>
	/// Each instance keeps its own configuration, but the login cache and token holder are
	/// process-wide singletons, so every Sdk instance sees the same cached guest and account
	/// logins.
	/// </summary>
	public class Sdk
	{
		/// <summary>
		/// Request body for ThirdLogin. JsonUtility writes these public fields with their names as
		/// JSON keys, so renaming a field changes the wire format.
		/// </summary>
		public class ThirdLoginJson
        {
            public string UserType;
            public string AccessToken;
            public string AppId;
            public string UId;
        }
        
        /// <summary>
        /// Request body for SecurityPassword. Password holds the lowercase MD5 hex of the user's
        /// input, not the input itself.
        /// </summary>
        public class updatePasswordJson
        {
            public string UserName;
            public string Password;
            public string Token;
        }

		/// <summary>
		/// Request body for UpdateToken. As in the other JSON bodies, Password is hashed by GemMd5
		/// before it is serialized.
		/// </summary>
		public class UpdateTokenJson
        {
            public string UId;
            public string Password;
            public string Token;
		}
        
        /// <summary>
        /// Request body for VerificationQuestion, serialized with LitJson. The Answer values in
        /// QuestionAnswer are overwritten with their hashes before sending.
        /// </summary>
        public class SendVerificationQuestion{
			public List<QuestionAnswerItem> QuestionAnswer;
			public string UserName;
        }

		/// <summary>
		/// Answer is replaced in place by PostQuestion and VerificationQuestion. Sending the same
		/// item list twice therefore sends the hash of the hash the second time.
		/// </summary>
		public class QuestionAnswerItem
		{
            public string Answer;
            public int QuestionId;
        }


        /// <summary>
        /// Request body for PostQuestion, serialized with LitJson so that the nested list is
        /// written as a JSON array.
        /// </summary>
        public class SendQuestionPostBack{
			public List<QuestionAnswerItem> QuestionAnswer;
			public string Token;
			public string UId;
			public string UpdateToken;
        }

        /// <summary>
        /// Parsed from the BindAccount response. Code 0 is the only value that reaches the success
        /// callback, and any other Code falls through to IsGenericReturn.
        /// </summary>
        public class GuestBindAccountBack
        {
			public int IsAdult;
			public string Id;
			public string Message;
			public int Code;
        }
		/// <summary>
		/// Parsed with JsonUtility from Login, Registration, ThirdLogin and VerificationQuestion
		/// responses and then stored in SdkLoginInfCache. Keys missing from the JSON leave these
		/// fields at 0 or null.
		/// </summary>
		public class LoginBack
		{
			public string UId;
			public string UserName;
			public string Token;
			public int Expire;
			public int UserStatus;
			public int UserType;
			public int BindType;
			public int ChangedPassword;
			public int IsAdult;
            public int IsLegalID;
            public string IdCard;
			public string Pi;

		}

		/// <summary>
		/// Stored by GuestLogin. BindAccount later sends UserName as its DeviceId and sends Token,
		/// so a guest login must come first.
		/// </summary>
		public class GuestLoginBack
		{
			public string UId;
			public string UserName;
			public string Token;
			public int Expire;
			public int UserType;
			public int BindType;
			public int ChangedPassword;
		}

		/// <summary>
		/// 更新Update的回调
		/// </summary>
		public class UpdateTokenBack
		{
			/// <summary>
			/// Filled by JsonUtility from the verification/password response in UpdateToken.
			/// </summary>
			public int Code;
			public string UpdateToken;

			/// <summary>
			/// Shared holder that Init hands to _updateTokenBack.
			/// </summary>
			private static UpdateTokenBack _instance;

			/// <summary>
			/// Creates the instance on the first call and returns the same one on every later call.
			/// </summary>
			public static UpdateTokenBack GetInstance()
			{
				if (_instance == null)
				{
					_instance = new UpdateTokenBack();
				}

				return _instance;
			}
		}

        /// <summary>
        /// Status shape that the service returns for errors or plain results. IsGenericReturn
        /// recognizes it by looking for its key names in the raw text.
        /// </summary>
        public class GenericReturn
        {
            public string Id;
            public string Message;
            public int Code;
        }

        /// <summary>
        /// Element type of the list that GetQuestion parses with LitJson.
        /// </summary>
        public class QuestionGetBack
        {
			public int QuestionId;
			public string QuestionName;
			public int QuestionState;
		}

		/// <summary>
		/// Holds the four values that IsInit requires. Init creates it, and the public Set and Get
		/// methods read and write it.
		/// </summary>
		private class SdkConfig
		{
			public string LanguageName;
			public string PaymentAddress;
			public string AppSecret;
			public string AppId;

			/// <summary>
			/// ServicePointManager is static, so this assignment replaces the certificate check for
			/// every WebRequest in the app domain each time Init builds a new config.
			/// </summary>
			public SdkConfig()
			{
                //使用https时校验证书
                ServicePointManager.ServerCertificateValidationCallback = CheckValidationResult;
            }

			/// <summary>
			/// Accepts a server certificate only when the platform reports no policy errors. A name
			/// mismatch or a broken chain fails the request with an exception, which the calling
			/// method passes to _exceptionCatch.
			/// </summary>
			private static bool CheckValidationResult(object sender, X509Certificate certificate, X509Chain chain, System.Net.Security.SslPolicyErrors errors)
			{
				return errors == System.Net.Security.SslPolicyErrors.None;
			}

			/// <summary>
			/// With PaymentAddress "P", LanguageName "en" and requestType "Login", this returns
			/// "P/Login?language=en". Callers that append "&amp;username=" rely on this query
			/// string already having been started.
			/// </summary>
			public string GetUrl(string requestType)
			{
				return $"{PaymentAddress}/{requestType}?language={LanguageName}";
			}
        }

		/// <summary>
		/// 缓存 SDK登录登出的信息
		/// </summary>
		public class SdkLoginInfCache
		{
			/// <summary>
			/// Created lazily by GetInstance and shared by all Sdk instances.
			/// </summary>
			private static SdkLoginInfCache _instance;

			/// <summary>
			/// Written by GuestLogin and read by BindAccount. It stays null until a guest login
			/// response has been parsed.
			/// </summary>
			public GuestLoginBack GuestLogin;
			/// <summary>
			/// Written directly by Login, Registration, ThirdLogin and VerificationQuestion after
			/// each successful parse.
			/// </summary>
			public LoginBack LoginBack;


			/// <summary>
			/// Returns the same cache object on every call, so a re-Init keeps earlier login
			/// results.
			/// </summary>
			public static SdkLoginInfCache GetInstance()
			{
				if (_instance == null)
				{
					_instance = new SdkLoginInfCache();
				}

				return _instance;
			}


			/// <summary>
			/// Plain setter. The request methods in this class assign the field directly instead of
			/// calling it.
			/// </summary>
			public void setLoginBack(LoginBack loginBack)
			{
				LoginBack = loginBack;
            }

			/// <summary>
			/// Returns null until one of the login-type requests has stored a result.
			/// </summary>
			public LoginBack getLoginBack()
			{
				if (LoginBack == null)
				{
					return null;
				}
				return LoginBack ;
			}


		}

		/// <summary>
		/// Sent as the User-Agent header by both request builders.
		/// </summary>
		private const string DefaultUserAgent =
            "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.2; SV1; .NET CLR 1.1.4322; .NET CLR 2.0.50727)";
        

        
        /// <summary>
        /// Static buffer used by GemMd5, which clears it at the start of each call, so its contents
        /// only matter within a single hash.
        /// </summary>
        private static readonly StringBuilder StringBuilder = new StringBuilder();
        /// <summary>
        /// Shared hasher behind GemMd5, which is used for passwords, security answers and request
        /// signatures.
        /// </summary>
        private static readonly MD5 MD5 = System.Security.Cryptography.MD5.Create();
        /// <summary>
        /// Set by Init to the shared UpdateTokenBack instance.
        /// </summary>
        private UpdateTokenBack _updateTokenBack;

        /// <summary>
        /// Set by Init to the shared login cache. Request methods dereference it, which is one
        /// reason IsInit must pass first.
        /// </summary>
        private SdkLoginInfCache _sdkLoginInfCache;

        /// <summary>
        /// Null until Init runs. SetLanguage, SetAppId and the other Set and Get methods
        /// dereference it, so calling them before Init throws NullReferenceException.
        /// </summary>
        private SdkConfig _config;
        /// <summary>
        /// Receives e.ToString() whenever a request method catches an exception. While it is null,
        /// such failures produce no output at all.
        /// </summary>
        private Action<string> _exceptionCatch;
        
        #region 日志

        /// <summary>
        /// Threshold used by Log. Its default is LogType.Error, the lowest enum value, so Log stays
        /// silent until SetLogLevel raises it.
        /// </summary>
        private LogType _curLogType;
		#endregion
        /// <summary>
        /// Builds the request and, for non-GET methods, writes the body. The caller only needs to
        /// call GetResponse.
        /// </summary>
        private static HttpWebRequest GetHttpWebRequest(string url, IDictionary<string, string> parameters,
            string method = "POST", string contentType = "application/x-www-form-urlencoded")
        {
            var httpWebRequest = (HttpWebRequest) WebRequest.Create(url);

            httpWebRequest.ProtocolVersion = HttpVersion.Version10;
            httpWebRequest.Method = method;
            httpWebRequest.ContentType = contentType;
            httpWebRequest.UserAgent = DefaultUserAgent;

            //添加参数
            var sb = new StringBuilder();
            // i only decides whether a separator is needed. For example, {UserName: bob, Password:
            // h} becomes "UserName=bob&Password=h", with pairs in dictionary enumeration order.
            var i = 0;
            foreach (var key in parameters.Keys)
            {
                sb.AppendFormat(i > 0 ? "&{0}={1}" : "{0}={1}", key, parameters[key]);
                i++;
            }

            // GET requests leave this method without a body, so the parameter string is discarded.
            // That is why CheckUserName and GetQuestion append username to the URL themselves.
            if (method == "GET") return httpWebRequest;

            // The body is UTF-8. Opening the request stream sends the headers, so all header
            // settings must be made above this point.
            var postData = Encoding.GetEncoding("utf-8").GetBytes(sb.ToString());
            using (var requestStream = httpWebRequest.GetRequestStream())
            {
                requestStream.Write(postData, 0, postData.Length);
            }

            return httpWebRequest;
        }

        /// <summary>
        /// 使用Json传值
        /// </summary>
        /// <returns></returns>
        private static HttpWebRequest GetHttpWebRequestJson(string url, string json)
        {
            var httpWebRequest = (HttpWebRequest) WebRequest.Create(url);

            httpWebRequest.ProtocolVersion = HttpVersion.Version10;
            httpWebRequest.Method = "POST";
            httpWebRequest.ContentType = "application/json; charset=utf-8";
            httpWebRequest.UserAgent = DefaultUserAgent;

            // The JSON text is sent exactly as the caller serialized it. This path adds no
            // signature.
            var postData = Encoding.GetEncoding("utf-8").GetBytes(json);
            using (var requestStream = httpWebRequest.GetRequestStream())
            {
                requestStream.Write(postData, 0, postData.Length);
            }

            return httpWebRequest;
        }
        /// <summary>
        /// Links the cached guest login to a named account. This requires a successful GuestLogin
        /// earlier in the same process, because the guest's UserName is sent as DeviceId and its
        /// Token is sent along with it.
        /// </summary>
        public void BindAccount(string account, string password, Action<GuestBindAccountBack> action = null, Action<GenericReturn> genericReturn = null)
		{
			if (IsInit())
			{
                // Without a cached guest login, the method stops with a warning before any
                // parameters or network calls.
                if(_sdkLoginInfCache.GuestLogin == null)
                {
                    Log(LogType.Warning, "Sdk BindAccount  Not logged in with GuestLogin");
                    return;
                }

				// Password is still plain text at this point. GenMd5 replaces it with its hash and
				// adds Sign, which covers AppId, the secret, the lowercased UserName, the hashed
				// Password and the DeviceId.
				IDictionary<string, string> parameters = new Dictionary<string, string>
				{
					{"UserName", account},
					{"Password", password},
					{"AppId", _config.AppId},
					{"DeviceId", _sdkLoginInfCache.GuestLogin.UserName} ,//关键性检测
					{"UserType", "1"},
					{"Token", _sdkLoginInfCache.GuestLogin.Token},
					{"version", ""}
				};
				// Must run before the request is built, because the body has to carry the hashed
				// Password and the Sign entry that this call adds.
				GenMd5(MsgType.BindAccount, ref parameters);

                var url = _config.GetUrl("Guest/bindaccount");

				if (parameters.Count == 0)
				{
					Log(LogType.Warning, "Sdk BindAccount  parameters is  null");
					return;
				}
				// A null success callback ends the call before any network traffic, so no callback
				// of either kind fires.
				if (action == null)
				{
					Log(LogType.Warning, "Sdk BindAccount  action is  null");
					return;
				}

				try
				{
					var response = GetHttpWebRequest(url, parameters, "POST", "application/x-www-form-urlencoded")
						.GetResponse() as HttpWebResponse;
					if (response == null) return;
					using (var stream = response.GetResponseStream())
					{
						if (stream == null) return;
						using (var sr = new StreamReader(stream))
						{
							var data = sr.ReadToEnd();
							// GuestBindAccountBack has the same Id, Message and Code fields as the
							// generic shape, so error bodies also parse here and are told apart
							// only by Code.
							var returnValue = JsonUtility.FromJson<GuestBindAccountBack>(data);
							//处理成功
							if (returnValue != null && returnValue.Code == 0)
							{
                                action.Invoke(returnValue);
                                return;
							}
							// A non-zero Code goes to genericReturn when the text passes
							// IsGenericReturn. Otherwise the response is dropped without any
							// callback.
							if (IsGenericReturn(genericReturn, data))
							{
								return;
							}
						}
					}
				}
				catch (Exception e)
				{
					// Covers connection and HTTP errors from GetResponse as well as JSON parse
					// failures. None of them reaches action or genericReturn.
					_exceptionCatch?.Invoke(e.ToString());
				}
				return;
			}
			Log(LogType.Warning, "Sdk Not Initialized");
		}

        /// <summary>
        /// Asks the service about a user name with a GET request and passes the parsed
        /// GenericReturn to genericReturn, whatever its Code.
        /// </summary>
        public void CheckUserName(string userName, Action<GenericReturn> genericReturn = null)
        {
            if (IsInit())
            {
                IDictionary<string, string> parameters = new Dictionary<string, string>
                {
                    {"username", userName}
                };
                // CheckUserName has no signature recipe and no Password, so GenMd5 leaves the
                // dictionary unchanged.
                GenMd5(MsgType.CheckUserName, ref parameters);
                var url = _config.GetUrl("security/checkusername");
                // For userName "bob" the final URL is
                // "P/security/checkusername?language=en&username=bob". This is the only place
                // username is actually sent, because the GET builder drops parameters.
                url = url + "&username=" + userName;
                if (parameters.Count == 0)
                {
                    Log(LogType.Warning, "Sdk CheckUserName  parameters is  null");
                    return;
                }

                try
                {
					HttpWebResponse response = GetHttpWebRequest(url, parameters, "GET", "charset=UTF-8")
						.GetResponse() as HttpWebResponse;
					if (response == null) return;
                    using (var stream = response.GetResponseStream())
                    {
                        if (stream == null) return;
                        using (var sr = new StreamReader(stream))
                        {
                            var daat = sr.ReadToEnd();
                            // LitJson maps the response onto GenericReturn by field name.
                            var returncode = LitJson.JsonMapper.ToObject<GenericReturn>(daat);
                            genericReturn.Invoke(returncode);
                        }
                    }
                }
                catch (Exception e)
                {
                    _exceptionCatch?.Invoke(e.ToString());
                }
                return;
            }
            Log(LogType.Warning, "Sdk Not Initialized");
        }
         
        /// <summary>
        /// Logs in as a guest keyed to SystemInfo.deviceUniqueIdentifier with UserType "50". The
        /// signature key is AppId + secret + DeviceId + "50".
        /// </summary>
        public void GuestLogin(Action<GuestLoginBack> action = null, Action<GenericReturn> genericReturn = null)
        {
            if (IsInit())
            {
                IDictionary<string, string> parameters = new Dictionary<string, string>
                {
                    {"AppId", _config.AppId},
                    {"DeviceId", SystemInfo.deviceUniqueIdentifier},
                    {"UserType", "50"},
                };
                GenMd5(MsgType.GuestLogin, ref parameters);
                var url = _config.GetUrl("Guest/GuestLogin");
                if (parameters.Count == 0)
                {
                    Log(LogType.Warning, "Sdk GuestLogin  parameters is  null");
                    return;
                }

                if (action == null)
                {
                    Log(LogType.Warning, "Sdk GuestLogin  action is  null");
                    return;
                }

                try
                {
					HttpWebResponse response = GetHttpWebRequest(url, parameters, "POST", "application/x-www-form-urlencoded")
                            .GetResponse() as HttpWebResponse;
                    if (response == null) return;
                    using (var stream = response.GetResponseStream())
                    {
                        if (stream == null) return;
                        using (var sr = new StreamReader(stream))
                        {
                            var loginBack = JsonUtility.FromJson<GuestLoginBack>(sr
                                .ReadToEnd());
                            // There is no IsGenericReturn check here. Whatever JsonUtility
                            // produces replaces the cached guest login and is passed to action,
                            // even an object whose fields were left at their defaults.
                            _sdkLoginInfCache.GuestLogin = loginBack;
                            action.Invoke(loginBack);
                        }
                    }
                }
                catch (Exception e)
                {
                    _exceptionCatch?.Invoke(e.ToString());
                }

                return;
            }
            Log(LogType.Warning, "Sdk Not Initialized");
        }

        
        /// <summary>
        /// The force path always builds a new SdkConfig, discarding the address, language, secret
        /// and id set earlier. The other path does so only on the first call. Both paths re-attach
        /// the shared caches, so cached logins survive.
        /// </summary>
        public void Init(bool force)
        {
            if (force){
                Log(LogType.Warning, $"Sdk  Init force ：{true}");
				// After this line IsInit is false again until all four Set methods have been
				// called.
				_config = new SdkConfig();
				_sdkLoginInfCache = SdkLoginInfCache.GetInstance();
				_updateTokenBack = UpdateTokenBack.GetInstance();


				Log(LogType.Warning, "Sdk  Init Success ");
				return;
			}
			//如果之前没有初始化过，初始化SDK
			if (_config == null)
			{
				_config = new SdkConfig();
				_sdkLoginInfCache = SdkLoginInfCache.GetInstance();
				_updateTokenBack = UpdateTokenBack.GetInstance();


				Log(LogType.Warning, "Sdk Init Success ");
				return;
			}

			// Reached only when a config already exists and force is false. The current config and
			// caches are kept as they are.
			Log(LogType.Warning, "Sdk Init Repeat initialization");
        }

        /// <summary>
        /// Every request method checks this first. When it returns false they only log a warning,
        /// and no callback runs.
        /// </summary>
        private bool IsInit()
        {
            if (_config == null)
            {
                return false;
            }

            if (string.IsNullOrEmpty(_config.PaymentAddress))
            {
                return false;
            }

            if (string.IsNullOrEmpty(_config.LanguageName))
            {
                return false;
            }

            if (string.IsNullOrEmpty(_config.AppSecret))
            {
                return false;
            }

            if (string.IsNullOrEmpty(_config.AppId))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Sends the account name, AppId, CheckActive "false" and the hashed password. The
        /// signature key is AppId + secret + lowercased UserName + password hash, so "Bob" and
        /// "bob" sign the same way.
        /// </summary>
        public void Login(string account, string password, Action<LoginBack> action = null,
            Action<GenericReturn> genericReturn = null)
        {
            if (IsInit())
            {
                IDictionary<string, string> parameters = new Dictionary<string, string>
                {
                    {"UserName", account},
                    {"AppId", _config.AppId},
                    {"CheckActive", "false"},
                    {"Password", password},
                };
                GenMd5(MsgType.Login, ref parameters);
                var url = _config.GetUrl("Login");
                if (parameters.Count == 0)
                {
                    Log(LogType.Warning, "Sdk Login  parameters is  null");
                    return;
                }

                if (action == null)
                {
                    Log(LogType.Warning, "Sdk Login  action is  null");
                    return;
                }

                try
                {
                    var response = GetHttpWebRequest(url, parameters, "POST", "application/x-www-form-urlencoded")
                        .GetResponse() as HttpWebResponse;
                    if (response == null) return;
                    using (var stream = response.GetResponseStream())
                    {
                        if (stream == null) return;
                        using (var sr = new StreamReader(stream))
                        {
                            var daat = sr.ReadToEnd();
                            // This check runs on the raw text before the typed parse. When
                            // genericReturn is null it returns false, and an error body is then
                            // parsed as LoginBack and cached.
                            if (IsGenericReturn(genericReturn, daat))
                            {
                                return;
                            }

                            var loginBack = JsonUtility.FromJson<LoginBack>(daat);
                            // Overwrites the shared cache, so the previous account login is lost
                            // even when this response carries default values.
                            _sdkLoginInfCache.LoginBack = loginBack;
                            action.Invoke(loginBack);
                        }
                    }
                }
                catch (Exception e)
                {
                    _exceptionCatch?.Invoke(e.ToString());
                }
            }
            else
            {
                Log(LogType.Warning, "Sdk Not Initialized");
            }
        }



        /// <summary>
        /// 获取问题列表 (提交记得带上username用户名)
        /// </summary>
        /// <param name="action"></param>
        /// <param name="genericReturn"></param>
        /// <param name="part">是否是局部密保，否话是全局密保</param>
        public void GetQuestion(Action<List<QuestionGetBack>> action = null, Action<GenericReturn> genericReturn = null,
            bool part = false)
        {
            if (IsInit())
            {
                // Empty parameters are passed on: GenMd5 returns immediately for GetQuestion, and
                // the GET builder sends no body anyway.
                IDictionary<string, string> parameters = new Dictionary<string, string>();
                GenMd5(MsgType.GetQuestion, ref parameters);
                var url = _config.GetUrl("question");
                if (action == null)
                {
                    // part only chooses which warning text is logged.
                    Log(LogType.Warning, part ? "Sdk GetPartQuestion  action is  null" : "Sdk Question  action is  null");
                    return;
                }

                try
                {
                    var response = GetHttpWebRequest(url, parameters, "GET", "text/html;charset=UTF-8")
                        .GetResponse() as HttpWebResponse;
                    if (response == null) return;
                    using (var stream = response.GetResponseStream())
                    {
                        if (stream == null) return;
                        using (var sr = new StreamReader(stream))
                        {
                            var daat = sr.ReadToEnd();
                            if (IsGenericReturn(genericReturn, daat))
                            {
                                return;
                            }

                            // LitJson is used here because the response is a JSON array, which
                            // JsonUtility cannot parse at the top level.
                            var generic = LitJson.JsonMapper.ToObject<List<QuestionGetBack>>(daat);
                            action.Invoke(generic);
                        }
                    }
                }
                catch (Exception e)
                {
                    _exceptionCatch?.Invoke(e.ToString());
                }
            }
            else
            {
                Log(LogType.Warning, "Sdk Not Initialized");
            }
        }

		/// <summary>
		/// Same as the overload above, but this one sends username as a query parameter so the
		/// service can return that user's questions.
		/// </summary>
		public void GetQuestion(string username, Action<List<QuestionGetBack>> action = null, Action<GenericReturn> genericReturn = null,
			bool part = false)
		{
			if (IsInit())
			{
				IDictionary<string, string> parameters = new Dictionary<string, string>
				{
                    {"username", username}
                };
				GenMd5(MsgType.GetQuestion, ref parameters);
				var url = _config.GetUrl("question");
				// For username "bob" this gives "P/question?language=en&username=bob".
				url = url + "&username=" + username;
				if (action == null)
				{
					Log(LogType.Warning, part ? "Sdk GetPartQuestion  action is  null" : "Sdk Question  action is  null");
					return;
				}

				try
				{
					var response = GetHttpWebRequest(url, parameters, "GET", "text/html;charset=UTF-8")
						.GetResponse() as HttpWebResponse;
					if (response == null) return;
					using (var stream = response.GetResponseStream())
					{
						if (stream == null) return;
						using (var sr = new StreamReader(stream))
						{
							var daat = sr.ReadToEnd();
							if (IsGenericReturn(genericReturn, daat))
							{
								return;
							}

							var generic = LitJson.JsonMapper.ToObject<List<QuestionGetBack>>(daat);
							action.Invoke(generic);
						}
					}
				}
				catch (Exception e)
				{
					_exceptionCatch?.Invoke(e.ToString());
				}
			}
			else
			{
				Log(LogType.Warning, "Sdk Not Initialized");
			}
		}


		/// <summary>
		/// Delegates with part set to true, which only changes the warning text when action is
		/// null.
		/// </summary>
		public void GetPartQuestion(string username, Action<List<QuestionGetBack>> action,
            Action<GenericReturn> genericReturn)
        {
            GetQuestion(username, action, genericReturn, true);
        }

        /// <summary>
        /// Posts security answers as JSON. Each answer is hashed in place first, so the caller's
        /// object holds hashes after the call. The parsed GenericReturn always goes to
        /// genericReturn.
        /// </summary>
        public void PostQuestion(SendQuestionPostBack sendQuestionPostBack ,Action<GenericReturn> genericReturn = null)
        {
            if (IsInit())
            {
                IDictionary<string, string> parameters = new Dictionary<string, string>();
                GenMd5(MsgType.PostQuestion, ref parameters);
                var url = _config.GetUrl("question");
                try
                {
	                // A null QuestionAnswer list throws here inside the try block and ends up in
	                // _exceptionCatch.
	                foreach (var item in sendQuestionPostBack.QuestionAnswer)
	                {
		                item.Answer = GemMd5(item.Answer);
                    }
	                // LitJson serializes the whole object, including the nested answer list that
	                // JsonUtility would also handle but is not used for here.
	                var json = LitJson.JsonMapper.ToJson(sendQuestionPostBack);
	              
                    var response = GetHttpWebRequestJson(url, json).GetResponse() as HttpWebResponse;
                    if (response == null) return;
                    using (var stream = response.GetResponseStream())
                    {
                        if (stream == null) return;
                        using (var sr = new StreamReader(stream))
                        {
                            var data = sr.ReadToEnd();
							var returncode = LitJson.JsonMapper.ToObject<GenericReturn>(data);
                            genericReturn.Invoke(returncode);
                        }
                    }
                }
                catch (Exception e)
                {
                    _exceptionCatch?.Invoke(e.ToString());
                }
            }
            else
            {
                Log(LogType.Warning, "Sdk Question  sdk not initialized");
            }
        }

        /// <summary>
        /// Creates an account. The signature recipe is the same as Login's: AppId + secret +
        /// lowercased UserName + password hash. The parsed result is cached as the current account
        /// login.
        /// </summary>
        public void Registration(string account, string password, Action<LoginBack> action = null,
            Action<GenericReturn> genericReturn = null)
        {
            if (IsInit())
            {
                IDictionary<string, string> parameters = new Dictionary<string, string>
                {
                    {"UserName", account},
                    {"AppId", _config.AppId},
                    {"UserType", "1"},
                    {"version", ""},
                    {"Password", password},
                };
                GenMd5(MsgType.Registration, ref parameters);
                var url = _config.GetUrl("registration");
                if (parameters.Count == 0)
                {
                    Log(LogType.Warning, "Sdk Registration  parameters is  null");
                    return;
                }

                if (action == null)
                {
                    Log(LogType.Warning, "Sdk Registration  action is  null");
                    return;
                }

                try
                {
                    var response = GetHttpWebRequest(url, parameters, "POST", "application/x-www-form-urlencoded")
                        .GetResponse() as HttpWebResponse;
                    if (response == null) return;
                    using (var stream = response.GetResponseStream())
                    {
                        if (stream == null) return;
                        using (var sr = new StreamReader(stream))
                        {
                            var daat = sr.ReadToEnd();
                            // As in Login, error bodies reach genericReturn only when that
                            // callback is non-null.
                            if (IsGenericReturn(genericReturn, daat))
                            {
                                return;
                            }

							var loginBack = JsonUtility.FromJson<LoginBack>(daat);
                            _sdkLoginInfCache.LoginBack = loginBack;
							action.Invoke(loginBack);
                        }
                    }
                }
                catch (Exception e)
                {
                    _exceptionCatch?.Invoke(e.ToString());
                }
            }
            else
            {
                Log(LogType.Warning, "Sdk Not Initialized");
            }
        }

	
		/// <summary>
		/// Changes a password by sending user name, hashed new password and a token as JSON. There
		/// is no Sign, and the result goes to action whatever its Code.
		/// </summary>
		public void SecurityPassword(string account, string password, string token, Action<GenericReturn> action = null)
        {
            if (IsInit())
            {

                var paramjson = new updatePasswordJson()
                {
                    UserName = account,
                    Password = GemMd5(password),
                    Token = token,
                };
                // JsonUtility writes the three public fields of updatePasswordJson as keys of the
                // same names.
                string json = JsonUtility.ToJson(paramjson);

                var url = _config.GetUrl("security/password");
                if (paramjson.UserName == "" || paramjson.Password == "" || paramjson.Token == "" )
                {
                    Log(LogType.Warning, "Sdk SecurityPassword  parameters is  null");
                    return;
                }

                if (action == null)
                {
                    Log(LogType.Warning, "Sdk SecurityPassword  action is  null");
                    return;
                }

                try
                {
                    var response = GetHttpWebRequestJson(url, json).GetResponse() as HttpWebResponse;
                    if (response == null) return;
                    using (var stream = response.GetResponseStream())
                    {
                        if (stream == null) return;
                        using (var sr = new StreamReader(stream))
                        {
                            var data = sr.ReadToEnd();
                            // Success and failure both arrive here as GenericReturn, and the
                            // caller tells them apart by Code.
                            var returncode = JsonUtility.FromJson<GenericReturn>(data);
                            action.Invoke(returncode);
                        }
                    }
                }
                catch (Exception e)
                {
                    _exceptionCatch?.Invoke(e.ToString());
                }
            }
            else
            {
                Log(LogType.Warning, "Sdk Not Initialized");
            }
        }

        /// <summary>
        /// Logs in with a third-party access token and caches the result like Login does. The body
        /// is built before IsInit, and _config?.AppId keeps that step from throwing when Init has
        /// not run.
        /// </summary>
        public void ThirdLogin(string usertype, string token ,string uid,Action<LoginBack> action,Action<GenericReturn> genericReturn =null)
        {
            var loginjson = new ThirdLoginJson()
            {
                UserType = usertype,
                AccessToken = token,
                AppId = _config?.AppId,
                UId = uid
            };
            if (IsInit())
            {
                var url = _config.GetUrl("thirdlogin");
                // Empty usertype or token stops the call with a warning before any request is
                // sent.
                if (usertype == "" || token == "")
                {
                    Log(LogType.Warning, "Sdk SecurityPassword  parameters is  null");
                    return;
                }
                if (action == null)
                {
                    Log(LogType.Warning, "Sdk ThirdLogin  action is  null");
                    return;
                }
                try
                {
                    string json = JsonUtility.ToJson(loginjson);
                    var response = GetHttpWebRequestJson(url, json).GetResponse() as HttpWebResponse;
                    if (response == null) return;
                    using (var stream = response.GetResponseStream())
                    {
                        if (stream == null) return;
                        using (var sr = new StreamReader(stream))
                        {
                            var data = sr.ReadToEnd();
                            if (IsGenericReturn(genericReturn, data))
                            {
                                return;
                            }
                            var loginBack = JsonUtility.FromJson<LoginBack>(data);
                            _sdkLoginInfCache.LoginBack = loginBack;

                            action.Invoke(loginBack);
                        }
                    }
                }
                catch (Exception e)
                {
                    _exceptionCatch?.Invoke(e.ToString());
                }
            }
            else
            {
                Log(LogType.Warning, "Sdk Not Initialized");
            }
        }

        /// <summary>
        /// Sends the user id, hashed password and current token to verification/password. Unless
        /// the text is routed to genericReturn, the reply is parsed into a new UpdateTokenBack for
        /// action.
        /// </summary>
        public void UpdateToken(string uId, string password, string token, Action<UpdateTokenBack> action = null,
            Action<GenericReturn> genericReturn = null)
        {
            if (IsInit())
            {
                var loginback = new UpdateTokenJson()
                {
                    UId = uId,
                    Password = GemMd5(password),
                    Token = token,
                };
                // JsonUtility writes UId, Password and Token as keys of the same names.
                string json = JsonUtility.ToJson(loginback);
                
                var url = _config.GetUrl("verification/password");

                if (action == null)
                {
                    Log(LogType.Warning, "Sdk UpdateToken  action is  null");
                    return;
                }

                try
                {
                    var response = GetHttpWebRequestJson(url, json).GetResponse() as HttpWebResponse;
                    if (response == null) return;
                    using (var stream = response.GetResponseStream())
                    {
                        if (stream == null) return;
                        using (var sr = new StreamReader(stream))
                        {
                            var data = sr.ReadToEnd();
							if (IsGenericReturn(genericReturn, data))
							{
								return;
							}
							// A new object is parsed and passed to action here, separate from the
							// shared instance that Init stores.
							var updateTokenbak = JsonUtility.FromJson<UpdateTokenBack>(data);
                            action.Invoke( updateTokenbak);
                        }
                    }
                }
                catch (Exception e)
                {
                    _exceptionCatch?.Invoke(e.ToString());
                }
            }
            else
            {
                Log(LogType.Warning, "Sdk Not Initialized");
            }
        }

        /// <summary>
        /// Verifies security answers for UserName, hashing each answer in place first. A successful
        /// reply is parsed as LoginBack and replaces the cached account login.
        /// </summary>
        public void VerificationQuestion(SendVerificationQuestion sendVerificationQuestion, Action<LoginBack> action = null,
            Action<GenericReturn> generic = null)
        {
            if (IsInit())
            {
                var url = _config.GetUrl("verification/question");

                if (action == null)
                {
                    Log(LogType.Warning, "Sdk UpdateToken  action is  null");
                    return;
                }

                try
                {
	                // A null QuestionAnswer list throws inside the try block and is passed to
	                // _exceptionCatch.
	                foreach (var item in sendVerificationQuestion.QuestionAnswer)
	                {
		                item.Answer = GemMd5(item.Answer);
	                }

                    var json = LitJson.JsonMapper.ToJson(sendVerificationQuestion);
                    
                    
                    var response =
	                    GetHttpWebRequestJson(url, json).GetResponse() as HttpWebResponse;
                    if (response == null) return;
                    using (var stream = response.GetResponseStream())
                    {
                        if (stream == null) return;
                        using (var sr = new StreamReader(stream))
                        {
                            var jsonback = sr.ReadToEnd();
							if (IsGenericReturn(generic, jsonback))
							{
								return;
							}

							var loginBack = JsonUtility.FromJson<LoginBack>(jsonback);
                            _sdkLoginInfCache.LoginBack = loginBack;
                            action.Invoke(loginBack);
                        }
                    }
                }
                catch (Exception e)
                {
                    _exceptionCatch?.Invoke(e.ToString());
                }
            }
            else
            {
                Log(LogType.Warning, "Sdk Not Initialized");
            }
        }

        /// <summary>
        /// Requires Init first because it writes into _config. The value is sent as the language
        /// query parameter on every request URL.
        /// </summary>
        public void SetLanguage(string language)
        {
            _config.LanguageName = language;
            Log(LogType.Warning, $"SetLanguage ：{language}");
        }
        public string GetLanguage()
        {
            return _config.LanguageName;
        }

        /// <summary>
        /// Base address used by GetUrl. GetUrl inserts "/" before the request path, so the value
        /// should not end with one.
        /// </summary>
        public void SetPaymentAddress(string paymentAddress)
        {
            _config.PaymentAddress = paymentAddress;
            Log(LogType.Warning, $"SetPaymentAddress ：{paymentAddress}");
        }

        public string GetPaymentAddress()
        {
            return _config.PaymentAddress;
        }

        /// <summary>
        /// The log masks the value. The secret is only mixed into signature keys by GenMd5 and is
        /// never sent as a parameter itself.
        /// </summary>
        public void SetAppSecret(string appSecret)
        {
            _config.AppSecret = appSecret;
            Log(LogType.Warning, "SetAppSecret ：***");
        }

        public string GetAppSecret()
        {
            return _config.AppSecret;
        }

        /// <summary>
        /// Sent as AppId in form and JSON bodies and used as the first part of every signature key.
        /// </summary>
        public void SetAppId(string appId)
        {
            _config.AppId = appId;
            Log(LogType.Warning, $"AppId ：{appId}");
        }

        public string GetAppId()
        {
            return _config.AppId;
        }


        /// <summary>
        /// A null action is rejected and the previous handler is kept.
        /// </summary>
        public void SetExceptionCatch(Action<string> action)
        {
            if (action == null)
            {
                Log(LogType.Warning, "Sdk SetExceptionCatch set action is null");
                return;
            }

            _exceptionCatch = action;
            Log(LogType.Warning, "Sdk SetExceptionCatch Success");
        }


        /// <summary>
        ///     处理通用返回值 (Id, Message, Code)
        /// </summary>
        /// <param name="genericReturn"></param>
        /// <param name="readToEnd"></param>
        /// <returns></returns>
        private static bool IsGenericReturn(Action<GenericReturn> genericReturn, string readToEnd)
        {
            // This is a plain substring test on the whole text. Keys such as UId or IdCard satisfy
            // the "Id" test, and words inside values count too.
            if (readToEnd.Contains("Id") && readToEnd.Contains("Message") && readToEnd.Contains("Code"))
            {
                // With no callback it returns false even for a matching body, so the caller goes
                // on to its typed parse.
                if (genericReturn != null)
                {
                    var data = JsonUtility
                        .FromJson<GenericReturn>(readToEnd);
                  
                    genericReturn.Invoke(data);
                    return true;
                }
            }

            return false;
        }
		
		/// <summary>
		/// Log compares against this value using Unity's LogType order: Error 0, Assert 1, Warning
		/// 2, Log 3, Exception 4.
		/// </summary>
		public void SetLogLevel(LogType logTyp)
        {
            _curLogType = logTyp;
            // This message is itself subject to the new level, so setting Error or Assert also
            // suppresses it.
            Log(LogType.Warning, $"SetLogLevel ：{_curLogType.ToString()}");

        }
		
		
		public LogType GetLogLevel()
        {
            return _curLogType;
        }
		
		/// <summary>
		/// Prints when the threshold is at least the message's type, and always at Warning
		/// severity. With the level at Log (3), Warning messages (2) appear; with Error (0), none
		/// do.
		/// </summary>
		private void Log(LogType logType, string message)
        {
            if (_curLogType >= logType)
            {
                Debug.unityLogger.Log(LogType.Warning, message);
            }
        }


        /// <summary>
        ///     自动添加签名 Sign
        /// </summary>
        /// <param name="parameters"></param>
        private void GenMd5(MsgType msgType, ref IDictionary<string, string> parameters)
        {
            // Password is hashed first and written back into the dictionary. Both the signature
            // and the request body therefore carry the hash, never the plain text.
            if (parameters.ContainsKey("Password")) parameters["Password"] = GemMd5(parameters["Password"]);
            // Message types that leave the key empty get no Sign entry.
            string key = "";
            switch (msgType)
            {
                case MsgType.GuestLogin:
                    // For AppId "A", secret "S", a device id and UserType "50", the key is "AS" +
                    // device id + "50" before hashing.
                    key = string.Format("{0}{1}{2}{3}", parameters["AppId"], GetAppSecret(), parameters["DeviceId"],
                        parameters["UserType"]);
                    break;
                case MsgType.Login:
                    key = string.Format("{0}{1}{2}{3}", parameters["AppId"], GetAppSecret(),
                        parameters["UserName"].ToLowerInvariant(), parameters["Password"]);
                    break;
                case MsgType.BindAccount:
                    key = string.Format("{0}{1}{2}{3}{4}", parameters["AppId"], GetAppSecret(),
                        parameters["UserName"].ToLowerInvariant(), parameters["Password"], parameters["DeviceId"]);
                    break;
                case MsgType.UpdateToken:
                    break;
                case MsgType.GetQuestion:
                    // Returns before the key-length check; this type neither hashes anything nor
                    // adds a Sign.
                    return;
                case MsgType.CheckUserName:
                    break;
                case MsgType.PostQuestion:
                    break;
                case MsgType.Registration:
                    key = string.Format("{0}{1}{2}{3}", parameters["AppId"], GetAppSecret(), parameters["UserName"].ToLowerInvariant(), parameters["Password"]);
                    break;
                case MsgType.SecurityPassword:
                    break;
                default:
                    // Reached only by an enum value without a case here. The exception propagates
                    // to the caller, because GenMd5 is called outside the try blocks.
                    throw new ArgumentOutOfRangeException(nameof(msgType), msgType, null);
            }
			if(key.Length==0){ return;}
            // Sign is the lowercase MD5 hex of the key and is added last, so it is appended after
            // the other parameters in the form body.
            parameters["Sign"] = GemMd5(key);
        }


        /// <summary>
        /// Returns the 32-character lowercase hex MD5 of the UTF-8 bytes. For example, "abc"
        /// becomes "900150983cd24fb0d6963f7d28e17f72".
        /// </summary>
        private static string GemMd5(string @string)
        {
            StringBuilder.Length = 0;
            var bytes = Encoding.UTF8.GetBytes(@string);
            var result = MD5.ComputeHash(bytes);
            foreach (var t in result)
            {
                // "X2" writes each byte as two uppercase hex digits, which the return line
                // lowercases.
                StringBuilder.Append(t.ToString("X2"));
            }

            return StringBuilder.ToString().ToLower();
        }
        
        
        
		

        /// <summary>
        /// Selects the signature recipe in GenMd5. Types without a recipe get no Sign.
        /// </summary>
        private enum MsgType
        {
            GuestLogin,
            Login,
            BindAccount,
            UpdateToken,
            GetQuestion,
            CheckUserName,
            PostQuestion,
            Registration,
            SecurityPassword
        }
    }
}
