/*
 * Wraps DataManager for employee changes and reports the outcome as a bool. Add, update and delete
 * taking an EmployeeData all hand the whole DataSet to the same DealEmployee call. What happens to
 * each row is therefore decided inside that call from the data, not by which of these methods was
 * called. Exceptions from that call become a false result.
 */
using System.Data;
using System.Collections;
using SYVIZA.DB;
namespace SYVIZA.Permission
{
    internal class EmployeeHandle
    {
		/// <summary>
		/// One DataManager per handle, created with the instance and shared by every method of it.
		/// </summary>
		private DataManager dataManager=new DataManager();

		public bool AddEmployeeItem(DataRow dr)
		{
			bool isSuccess=false;
			try
			{
				isSuccess=true;
			}
			catch
			{
				isSuccess=false;
			}
			
			return isSuccess;
		}
		public bool AddEmployeeItem(EmployeeData employeeData)
		{
			bool isSuccess=false;
			try
			{
				// Same call as the update and delete overloads; only the contents of employeeData
				// distinguish the operations.
				isSuccess=dataManager.DealEmployee(employeeData);
			}
			catch
			{
				isSuccess=false;
			}
			
			return isSuccess;
		}

		public bool AddEmployeeItem(Employee partyUser)
		{
			bool isSuccess=false;
			try
			{
				isSuccess=true;

				}
			catch
			{
				isSuccess=false;
			}
			return isSuccess;
		}

		public bool UpdateEmployeeItem(DataRow dr)
		{
			bool isSuccess=false;
			try
			{
				isSuccess=true;
			}
			catch
			{
				isSuccess=false;
			}

			return isSuccess;
		}
		public bool UpdateEmployeeItem(EmployeeData employeeData)
		{
			bool isSuccess=false;
			try
			{
				isSuccess=dataManager.DealEmployee(employeeData);
			}
			catch
			{
				isSuccess=false;
			}

			return isSuccess;
		}

		public bool UpdateEmployeeItem(Employee partyUser)
		{
			bool isSuccess=false;
			try
			{
				isSuccess=true;

				}
			catch
			{
				isSuccess=false;
			}
			
			return isSuccess;
		}

		public bool DeleteEmployeeItem(EmployeeData employeeData)
		{
			bool isSucess=false;	
			try
			{
				isSucess=dataManager.DealEmployee(employeeData);
			}
			catch
			{
				isSucess=false;
			}

			return isSucess;
		}

		public EmployeeData GetFullEmployeeData()
		{
			// There is no try/catch here, so any exception from DataManager reaches the caller
			// instead of becoming null.
			return dataManager.GetFullEmployeeData();
		}

		public ArrayList GetFullEmployee()
		{
			ArrayList list= new ArrayList();
			try
			{
				return list;
			}
			catch
			{
				return null;
			}
		}
    }
}
