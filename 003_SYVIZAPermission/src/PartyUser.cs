/*
 * Defines a user account as a property bag and a manager type that extends it with read-only
 * permission flags. PartyUser fields are all settable and unchecked, so the format of dates,
 * passwords and flags kept as text is decided by the code that fills them. PartyManager's flags,
 * department ID and ImPowerManager have getters only, and no member of the class assigns them, so
 * they keep their starting values of false, empty and null. ImPowerRole builds a new PartyRole on
 * every read.
 */
using System;

namespace SYVIZA.Permission
{
	/// <summary>
	/// 管理员描述类
	/// </summary>
	public class PartyManager : PartyUser
	{
		private bool canDealDept = false;
		private bool canDealGroup = false;
		private bool canDealManager = false;
		private bool canDealUser = false;
		private bool dealSonDept = false;
		private PartyManager imPowerManager = null;
		private string deptID = "";

		public PartyManager ImPowerManager
		{
			get
			{
				return imPowerManager;
			}
		}

		/// <summary>
		/// Each read returns a separate new PartyRole, so changes made to one are not seen on the
		/// next read.
		/// </summary>
		public PartyRole ImPowerRole
		{
			get
			{
				return GetImPowerRole();
			}
		}

		public bool CanDealGroup
		{
			get
			{
				return canDealGroup;
			}
		}

		public bool CanDealManager
		{
			get
			{
				return canDealManager;
			}
		}

		public bool CanDealUser
		{
			get
			{
				return canDealUser;
			}
		}

		public bool DealSonDept
		{
			get
			{
				return dealSonDept;
			}
		}

		public bool CanDealDept
		{
			get
			{
				return canDealDept;
			}
		}

		public string DeptID
		{
			get
			{
				return deptID;
			}
		}

		private PartyRole GetImPowerRole()
		{
			PartyRole role = new PartyRole();
			return role;
		}
	}

	/// <summary>
	/// PartyUser 的摘要说明
	/// </summary>
	public class PartyUser
	{
		private string id;
		private string name;
		private bool isonline;
		private bool islock;
		/// <summary>
		/// Stored as given; PartyUserHandle fills it from the LoginPass column.
		/// </summary>
		private string password;
		private string description;
		/// <summary>
		/// DateTime fields here start at DateTime.MinValue rather than null until they are set.
		/// </summary>
		private DateTime lastdate;

		//新增属性
		private string loginIP;
		private string loginType;
		private string signPassword;
		/// <summary>
		/// canMultiLogin, rePass, isDefault and loginType are strings here, and isonline and islock
		/// are bools, while UserData types the matching columns as int, so values moved between
		/// them need conversion.
		/// </summary>
		private string canMultiLogin;
		private string rePass;
		private string lockReason;
		private string isDefault;
		private string domain;
		private DateTime startingDate;		//证书起始日期
		private DateTime expirationDate;	//证书过期日期
		/// <summary>
		/// A string here, while the field-by-field overloads in PartyUserHandle take employeeID as
		/// an int.
		/// </summary>
		private string employeeID;			//关联人员ID
		private DateTime createDate;		//创建时间

		public string ID 
		{
			set
			{
				id = value;
			}

			get
			{
				return id;
			}
		}

		public string Name 
		{
			set
			{
                name = value;
			}

			get
			{
				return name;
			}
		}

		public string EmployeeID 
		{
			set 
			{
				employeeID = value;
			}

			get
			{
				return employeeID;
			}
		}

		public string PassWord 
		{
			set
			{
				password = value;
			}
			
			get
			{
				return password;
			}
		}

		public bool IsOnline
		{
			set
			{
				isonline = value;
			}

			get
			{
				return isonline;
			}
		}

		public bool IsLock
		{
			set 
			{
				islock = value;
			}

			get
			{
				return islock;
			}
		}

		public string Description 
		{
			set
			{
				description = value;
			}

			get
			{
				return description;
			}
		}

		public DateTime CreateDate
		{
			set
			{
				createDate = value;
			}

			get
			{
				return createDate;
			}
		}

		public DateTime LastDate
		{
			set
			{
				lastdate = value;
			}

			get
			{
				return lastdate;
			}
		}

		public string LoginIP
		{
			set
			{
				loginIP = value;
			}

			get
			{
				return loginIP;
			}
		}

		public string LoginType
		{
			set
			{
				loginType = value;
			}

			get
			{
				return loginType;
			}
		}

		public string SignPassword
		{
			set
			{
				signPassword = value;
			}

			get
			{
				return signPassword;
			}
		}

		public string CanMultiLogin
		{
			set
			{
				canMultiLogin = value;
			}

			get
			{
				return canMultiLogin;
			}
		}

		public string RePass
		{
			set
			{
				rePass = value;
			}

			get
			{
				return rePass;
			}
		}

		public string LockReason
		{
			set
			{
				lockReason = value;
			}

			get
			{
				return lockReason;
			}
		}

		public string IsDefault
		{
			set
			{
				isDefault = value;
			}

			get
			{
				return isDefault;
			}
		}


        public string Domain
		{
			set
			{
                domain = value;
			}

			get
			{
				return domain;
			}
		}

		public DateTime StartingDate
        {
            set
            {
                startingDate = value;
            }

            get
            {
                return startingDate;
            }
        }

        public DateTime ExpirationDate
        {
            set
            {
                expirationDate = value;
            }

            get
            {
                return expirationDate;
            }
        }
	}
}
