/*
 * Runs one end-to-end setup of the permission library against a database. It fills typed DataSets
 * row by row and saves each through DataManager or the purview facade. The order is chosen so that
 * every row refers only to ids stored before it. At the end it reads rights back through a User
 * object.
 */
using System;
using System.Data;
using SYVIZA.Permission;

namespace PermissionExample
{
    /// <summary>
    /// Stores a department, a role in it, an employee in the role, the employee's user account, a
    /// menu node and the role's CanUse right on that node, through the permission library; then asks
    /// the user's User object which rights it has. The connection string is the first argument.
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            // Exit code 2 marks a usage error and 0 a completed run; failed saves do not change
            // the exit code.
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: PermissionExample.exe \"<connection string>\"");
                return 2;
            }
            // Set before any object of the library is created or called.
            Utility.ConnectString = args[0];
            DataManager data = new DataManager();

            DepartmentData department = new DepartmentData();
            DataRow dept = department.Tables[DepartmentData.DEPARTMENT_TABLENAME].NewRow();
            dept[DepartmentData.DEPTID] = "D001";
            dept[DepartmentData.DT_WBS] = "001";
            dept[DepartmentData.DT_PWBS] = "";
            dept[DepartmentData.DEPTCODE] = "SALES";
            dept[DepartmentData.DEPTNAME] = "Sales";
            dept[DepartmentData.DEPTTYPE] = 0;
            dept[DepartmentData.DEPTFLAG] = 0;
            dept[DepartmentData.DEPTSTATE] = 0;
            dept[DepartmentData.ISDEL] = 0;
            department.Tables[DepartmentData.DEPARTMENT_TABLENAME].Rows.Add(dept);
            Check("department", data.Deal_Department(department));

            RoleData role = new RoleData();
            // Rows.Add with values fills columns in the table's column order, so these values must
            // follow RoleData's column layout; the role-employee row below works the same way.
            role.Tables[RoleData.ROLE_TABLENAME].Rows.Add("", "R001", "Clerk", 0);
            Check("role", data.Deal_Role(role));

            Department_Role_Data deptRole = new Department_Role_Data();
            // DR001 links D001 and R001, both stored above; the role membership and the user
            // account below refer to E001 and R001 in the same way.
            DataRow link = deptRole.Tables[Department_Role_Data.DEPARTMENT_ROLE_TABLENAME].NewRow();
            link[Department_Role_Data.DEPTROLEID] = "DR001";
            link[Department_Role_Data.DEPTID] = "D001";
            link[Department_Role_Data.ROLEID] = "R001";
            deptRole.Tables[Department_Role_Data.DEPARTMENT_ROLE_TABLENAME].Rows.Add(link);
            Check("role in department", data.Deal_Dept_Role(deptRole));

            EmployeeData employee = new EmployeeData();
            DataRow emp = employee.Tables[EmployeeData.EMPLOYEE_TABLENAME].NewRow();
            emp[EmployeeData.EMPLOYEEID] = "E001";
            emp[EmployeeData.EMPLOYEENAME] = "Ann";
            emp[EmployeeData.ISDEL] = 0;
            employee.Tables[EmployeeData.EMPLOYEE_TABLENAME].Rows.Add(emp);
            Check("employee", data.DealEmployee(employee));

            Role_Employee_Data roleEmployee = new Role_Employee_Data();
            roleEmployee.Tables[Role_Employee_Data.ROLE_EMPLOYEE_TABLENAME].Rows.Add("E001", "RE001", "R001", 0);
            Check("employee in role", data.Deal_Role_Employee(roleEmployee));

            UserData user = new UserData();
            DataRow account = user.Tables[UserData.USER_TABLENAME].NewRow();
            account[UserData.USERNAME] = "ann";
            account[UserData.LOGINPASS] = "secret";
            account[UserData.EMPLOYEEID] = "E001";
            account[UserData.ISONLINE] = 0;
            account[UserData.ISLOCK] = 0;
            user.Tables[UserData.USER_TABLENAME].Rows.Add(account);
            Check("user", data.DealUser(user));

            // F001 is the node id reused by AddPurviewItem and by both checks below.
            Check("menu node", FenbevoPurviewFacade.AddFunctionNodeItem("F001", "Orders", 1, "orders.aspx", 1, 0, "", 9,
                "", "", "W01", 1, 1, "", "001", 0, ""));

            IpkpmPurviewManage purview = FenbevoPurviewManageInterfaceHelper.GetFenbevoPurviewManageInterface();
            Check("permission", purview.AddPurviewItem("F001", "R001", "0100000000", 0, 0));

            User ann = new User("ann");
            Console.WriteLine("ann CanUse F001: " + ann.GetPermissionByFunNodeAndType(PermissionType.CanUse, "F001"));
            Console.WriteLine("ann CanDelete F001: " + ann.GetPermissionByFunNodeAndType(PermissionType.CanDelete, "F001"));
            return 0;
        }

        /// <summary>
        /// Only reports the result: a false one does not stop Main, so later steps still run even
        /// when a row they refer to was not stored.
        /// </summary>
        static void Check(string what, bool saved)
        {
            Console.WriteLine("stored " + what + ": " + saved);
        }
    }
}
