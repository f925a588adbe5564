/*
 * Keeps the SQL text for reading, inserting, deleting and updating rows of T_E_Sys_Employee as
 * constants. The select, insert and update commands name the same 25 columns.
 */
namespace SYVIZA.Permission
{
    using SYVIZA.DB;
    using System.Data.SqlClient;


	 
	/// <summary>
	/// 权限管理相关命令字符串及功能函数封装
	/// </summary>
		internal class PurviewCommandHelper
	{
		#region 公共字符串
		/// <summary>
		/// Has no WHERE clause, so it returns every employee, including rows whose IsDel is set.
		/// </summary>
		public const string EMLOYEE_SELECT_COMMAND = "SELECT EmployeeID, EmployeeName, Sex, Birthday, Folk, Marriage, IDcard, Address, City, ZipCode, Degree, TechTitle, Political, Picture, HeadShip, Homephone, Cellphone, Officephone1, Officephone2, EnglishLevel, Speciality, Major, GraduateSchool, IsDel, Remark FROM T_E_Sys_Employee";
		public const string EMPLOYEE_INSERT_COMMAND = "INSERT INTO T_E_Sys_Employee( EmployeeID, EmployeeName, Sex, Birthday, Folk, Marriage, IDcard, Address, City, ZipCode, Degree, TechTitle, Political, Picture, HeadShip, Homephone, Cellphone, Officephone1, Officephone2, EnglishLevel, Speciality, Major, GraduateSchool, IsDel, Remark ) VALUES ( @EmployeeID, @EmployeeName, @Sex, @Birthday, @Folk, @Marriage, @IDcard, @Address, @City, @ZipCode, @Degree, @TechTitle, @Political, @Picture, @HeadShip, @Homephone, @Cellphone, @Officephone1, @Officephone2, @EnglishLevel, @Speciality, @Major, @GraduateSchool, @IsDel, @Remark )";
		/// <summary>
		/// Removes the row for good, unlike the IsDel flag that the department code uses.
		/// </summary>
		public const string EMPLOYEE_DELETE_COMMAND = "DELETE FROM T_E_Sys_Employee WHERE EmployeeID = @EmployeeID";
		public const string EMPLOYEE_UPDATE_COMMAND = "UPDATE T_E_Sys_Employee SET EmployeeID = @EmployeeID,EmployeeName = @EmployeeName,Sex = @Sex,Birthday = @Birthday,Folk = @Folk,Marriage = @Marriage,IDcard = @IDcard,Address = @Address,City = @City,ZipCode = @ZipCode,Degree = @Degree,TechTitle = @TechTitle,Political = @Political,Picture = @Picture,HeadShip = @HeadShip,Homephone = @Homephone,Cellphone = @Cellphone,Officephone1 = @Officephone1,Officephone2 = @Officephone2,EnglishLevel = @EnglishLevel,Speciality = @Speciality,Major = @Major,GraduateSchool = @GraduateSchool,IsDel = @IsDel,Remark = @Remark WHERE EmployeeID = @EmployeeID";

		#endregion
	}
}
