/*
 * Holds one user's login, profile and community choices in memory and persists them as a
 * binary-serialized string under an option key made of the user's mobile number plus USER.TMP. The
 * mobile must be set, through a constructor, Init, SetPhone or InitInformation, before Save or
 * Load can do anything, since both build the key from it. Load and Restore each deserialize
 * another UserManager and copy selected fields into this one. Quit saves and then blanks the
 * profile, which makes IsLogined false.
 */
using System;
using Android.Content;
using DoorAndroid.BL;
using DoorAndroid.BL.Managers;
using DotNet.Utilities;
using DoorAndroid.Config;

namespace DoorAndroid
{
    [Serializable]
    public class UserManager
    {
        /// <summary>
        /// Excluded from binary serialization, so saved data never carries a context.
        /// </summary>
        [NonSerialized]
        private Context _context;
        private bool _isContainVerifyPassed = false; // 是否包含核实过的 info
        private string _loginName;
        private string _password;

        // 数据库 
        private int _communityIndex;
        private int _unitIndex;
        private string _unitName;
        private string _communityId;
        private string _communityName;
        private string _email;
        private string _userId;
        private string _houseId;
        private string _userName; // 业主姓名
        private string _userMobile;  // 业主手机号
        private string _idNumber; // 身份证号
        private string _yezhuName; // 户名（租住用户时 改用此姓名）
        private string _yezhuMobile;// 户主 手机号
        private string _code;
        private float _version;

        public bool IsContainVerifyPassed
        {
            get { return _isContainVerifyPassed; }
        }

        public string LoginName
        {
            get { return _loginName; }
        }

        public string Email
        {
            get { return _email; }
        }

        public string Password
        {
            get { return _password; }
        }

        public int UnitIndex
        {
            get { return _unitIndex; }
        }

        public int CommunityIndex
        {
            get { return _communityIndex; }
        }

        public string UnitName
        {
            get { return _unitName; }
        }

        public string CommunityName
        {
            get { return _communityName; }
        }

        public string CommunityId
        {
            get { return _communityId; }
        }

        public float Version
        {
            get { return _version; }
        }

        public bool IsLogined
        {
            // True for any non-empty mobile; Clean sets it to "", so after Quit this is false.
            get { return UserMobile != null &&  UserMobile != "";} 
        }

        public string UserName
        {
            get{ return _userName;}
        }

        // 业主手机号
        public string UserMobile
        {
            get{ return _userMobile;}
        }

        public string IdNumber
        {
            get {return _idNumber;}
        }

        public string YezhuName
        {
            get { return _yezhuName; }
        }

        public string YezhuMobile
        {
            get { return _yezhuMobile; }
        }

        public string Code
        {
            get { return _code; }
        }

        public string UserId
        {
            get { return _userId; }
        }

        public UserManager()
        {
            
        }

        /// <summary>
        /// The login name doubles as the mobile number, which is also the storage key for Save and
        /// Load; unlike Init, no emptiness check is made here.
        /// </summary>
        public UserManager(string name, string password)
        {
            _loginName = name;
            _userMobile = name;
            _password = password;
        }

        public bool IsValid
        {
            get { return !String.IsNullOrEmpty(LoginName) && !String.IsNullOrEmpty(Password); }
        }
        public void Init(string name, string password)
        {
            // Throws before touching any field, so a rejected call leaves the earlier credentials
            // in place.
            if (String.IsNullOrEmpty(name) || 
                String.IsNullOrEmpty(password))
            {
                throw new ApplicationException("valid name or password");
            }
            _loginName = name;
            _password = password;
            _userMobile = name;
        }


        public void InitAddress(string hsid)
        {
            _houseId = hsid;
        }

        /// <summary>
        /// Stores the values as given, without the checks SetPhone or SetName apply; umobile
        /// replaces the mobile and so changes the key used by Save.
        /// </summary>
        public void InitInformation(string uname, string umobile,
                                    string numID, string yzName,
                                    string yzMobile, string verifyCode)
        {
            _userName = uname;
            _userMobile = umobile;
            _idNumber = numID;
            _yezhuName = yzName;
            _yezhuMobile = yzMobile;
            _code = verifyCode;
        }

        public void SetUserId(string userid)
        {
            _userId = userid;
        }

        public void SetPhone(string number)
        {
            // CheckValid.Phone decides validity; on rejection the old number is kept and
            // ArgumentException is thrown.
            if (!CheckValid.Phone(number))
            {
                throw new ArgumentException("无效手机号");
            }
            _userMobile = number;
        }

        public void SetEmail(string email)
        {
            // Same pattern for the email, via CheckValid.Email.
            if (!CheckValid.Email(email))
            {
                throw new ArgumentException("无效邮箱");
            }
            _email = email;
        }

        public void SetID(string id)
        {
            if (String.IsNullOrEmpty(id))
            {
                throw new ArgumentException("无效身份证号");
            }
            _idNumber = id;
        }

        public void SetName(string name)
        {
            if (String.IsNullOrEmpty(name))
            {
                throw new ArgumentException("无效名字");
            }
            _userName = name;
        }

        public void SetCommunity(string id, string name)
        {
            // Both values must be non-empty; on failure neither field changes.
            if (String.IsNullOrEmpty(id) || String.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("无效小区");
            }
            _communityId = id;
            _communityName = name;
        }

        public void SetUnitName(string name)
        {
            if (String.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("无效单元名称");
            }
            _unitName = name;
        }

        /// <summary>
        /// Indexes are stored without range checks.
        /// </summary>
        public void SetCommunityIndex(int index)
        {
            _communityIndex = index;
        }

        public void SetUnitIndex(int index)
        {
            _unitIndex = index;
        }

        public void SetContext(Context context)
        {
            _context = context;
        }

        public void SetIsContainVerifyPassed(bool b)
        {
            _isContainVerifyPassed = b;
        }

        /// <summary>
        /// Does nothing when the mobile is empty or no option exists for it. Otherwise the stored
        /// copy overwrites the profile and community fields, sets the login name to the restored
        /// mobile, and leaves the password, unit name, house ID, code and version as they are. The
        /// result is false on every path, so callers cannot tell from it whether data was found.
        /// </summary>
        public bool Load()
        {
            if (!String.IsNullOrEmpty(_userMobile))
            {
                Option op = OptionManager.GetOption(_userMobile + USER.TMP);
                if (op != null)
                {
                    string content = op.Content;
                    if (!String.IsNullOrEmpty(content))
                    {
                        UserManager net_manager = SerializeHelper.FromBinary<UserManager>(content);
                        if (net_manager != null)
                        {
                            _email = net_manager.Email;
                            _idNumber = net_manager.IdNumber;
                            _userMobile = net_manager.UserMobile;
                            _userName = net_manager.UserName;
                            _yezhuMobile = net_manager.YezhuMobile;
                            _yezhuName = net_manager.YezhuName;
                            _communityId = net_manager.CommunityId;
                            _communityName = net_manager.CommunityName;
                            _communityIndex = net_manager.CommunityIndex;
                            _unitIndex = net_manager.UnitIndex;
                            _loginName = _userMobile;
                            _isContainVerifyPassed = net_manager._isContainVerifyPassed;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Reads a string such as the one ToString returns. Unlike Load it copies the password too
        /// but does not set the login name, and like Load it returns false whether or not anything
        /// was copied.
        /// </summary>
        public bool Restore(string data)
        {
            UserManager net_manager = SerializeHelper.FromBinary<UserManager>(data);
            if (net_manager != null)
            {
                _password = net_manager.Password;
                _email = net_manager.Email;
                _idNumber = net_manager.IdNumber;
                _userMobile = net_manager.UserMobile;
                _userName = net_manager.UserName;
                _yezhuMobile = net_manager.YezhuMobile;
                _yezhuName = net_manager.YezhuName;
                _communityId = net_manager.CommunityId;
                _communityName = net_manager.CommunityName;
                _communityIndex = net_manager.CommunityIndex;
                _unitIndex = net_manager.UnitIndex;
                _isContainVerifyPassed = net_manager.IsContainVerifyPassed;
            }
            return false;
        }

        public override string ToString()
        {
            // Returns the same binary string that Save stores, so it can be handed to Restore; it
            // is not a readable description.
            return SerializeHelper.ToBinary(this);
        }

        /// <summary>
        /// Writes every serializable field, password included, under mobile + USER.TMP, updating
        /// the existing option for that key when there is one. Returns true once SaveOption is
        /// called, false when there is no mobile.
        /// </summary>
        public bool Save()
        {
            if (!String.IsNullOrEmpty(_userMobile))
            {
                string objString = SerializeHelper.ToBinary(this);
                string mobileKey = _userMobile + USER.TMP;
                Option op = OptionManager.GetOption(mobileKey);
                if(op == null)
                {
                    op = new Option();
                    op.KEY = mobileKey;
                }
                op.Content = objString;
                OptionManager.SaveOption(op);
                return true;
            }
            return false;
        }

        private void Clean()
        {
            // Blanks the profile and contact fields to "" rather than null; login name, password,
            // user ID, community and unit values stay.
            _code = _email = _houseId = _idNumber = _userMobile = _userName = _yezhuMobile = _yezhuName = "";
        }

        public void Quit()
        {
            // Save must come first: Clean empties the mobile, after which Save would find no key
            // and write nothing.
            Save();
            Clean();
        }

        public void SetVersion(float version)
        {
            _version = version;
        }
    }

}
