/*
 * Holds one employee record as a set of read-write properties, each backed by a private field with
 * no validation, conversion or change tracking. Values go in and come out unchanged, so any
 * format, range or null rule is left to the code that fills or reads the object. Text fields start
 * as null, Birthday starts as DateTime.MinValue and IsDel starts at 0 until they are set.
 */
using System;

namespace SYVIZA.Permission
{
	/// <summary>
	/// Employee 的摘要说明。
	/// </summary>
	public class Employee
	{
		private string id;
		private string name;
		private string code;
		private string address;
		/// <summary>
		/// A value type, so an unset Birthday reads as DateTime.MinValue rather than null, and
		/// callers cannot tell an unset birthday from that date.
		/// </summary>
		private DateTime birthday;
		private string cellphone;
		private string city;
		private string degree;
		private string englishlevel;
		private string folk;
		private string graduateschool;
		private string headship;
		private string homephone;
		private string idcard;
		private string major;
		private string marriage;
		/// <summary>
		/// Two separate office numbers; neither is required, and they are not checked against each
		/// other.
		/// </summary>
		private string officephone1;
		private string officephone2;
		/// <summary>
		/// Held as plain text, not image data; what the text refers to is decided by the code that
		/// sets it.
		/// </summary>
		private string picture;
		private string political;
		private string remark;
		private string sex;
		private string speciality;
		private string techtitle;
		private string zipcode;
		/// <summary>
		/// Kept as an int rather than a bool, and the setter accepts any value, so callers decide
		/// what each value means.
		/// </summary>
		private int isdel;
		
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

        public string Code
        {
            set
            {
                code = value;
            }

            get
            {
                return code;
            }
        }


		public string Address 
        {
            set
            {
                address = value;
            }

            get
            {
                return address;
            }
        }
		    
		public DateTime Birthday 
		{
			set
			{
				birthday = value;
			}

			get
			{
				return birthday;
			}
		}
		    
		public string Cellphone
		{
			set
			{
				cellphone = value;
			}

			get
			{
				return cellphone;
			}
		}
	
		public string City
		{
			set
			{
				city = value;
			}

			get
			{
				return city;
			}
		}
		    
		public string Degree
		{
			set
			{
				degree = value;
			}

			get
			{
				return degree;
			}
		}
		    
		public string EnglishLevel
		{
			set
			{
				englishlevel = value;
			}
			
			get
			{
				return englishlevel;
			}
		}
	
		public string Folk
		{
			set
			{
				folk = value;
			}

			get
			{
				return folk;
			}
		}
	
		public string GraduateSchool
		{
			set
			{
				graduateschool = value;
			}
			
			get
			{
				return graduateschool;
			}
		}
		    
		public string HeadShip
		{
			set
			{
				headship = value;
			}

			get
			{
				return headship;
			}
		}
	
		public string Homephone
		{
			set
			{
				homephone = value;
			}

			get
			{
				return homephone;
			}
		}
	
		public string IDcard
		{
			set
			{
				idcard = value;
			}

			get
			{
				return idcard;
			}
		}
	
		public string Major
		{
			set
			{
				major = value;
			}

			get
			{
				return major;
			}
		}
	
		public string Marriage
		{
			set
			{
				marriage = value;
			}

			get
			{
				return marriage;
			}
		}
	
		public string Officephone1
		{
			set
			{
				officephone1 = value;
			}
			
			get
			{
				return officephone1;
			}
		}
	
		public string Officephone2
		{
			set
			{
				officephone2 = value;
			}

			get
			{
				return officephone2;
			}
		}
	
		public string Picture
		{
			set
			{
				picture = value;
			}

			get
			{
				return picture;
			}
		}

		public string Political
		{
			set
			{
				political = value;
			}

			get
			{
				return political;
			}
		}
	
		public string Remark
		{
			set
			{
				remark = value;
			}

			get
			{
				return remark;
			}
		}

		public string Sex
		{
			set
			{
				sex = value;
			}

			get
			{
				return sex;
			}
		} 
			    
		public string Speciality
		{
			set
			{
				speciality = value;
			}

			get
			{
				return speciality;
			}
		}

		public string TechTitle
		{
			set
			{
				techtitle = value;
			}

			get
			{
				return techtitle;
			}
		}

		public string ZipCode
		{
			set
			{
				zipcode = value;
			}

			get
			{
				return zipcode;
			}
		} 

		/// <summary>
		/// No range check: any int passed in is stored and returned unchanged.
		/// </summary>
		public int IsDel
		{
			set
			{
				isdel = value;    
			}

			get
			{
				return isdel;
			}
		}
	}
}
