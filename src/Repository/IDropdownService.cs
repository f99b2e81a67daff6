/*
 * Declares fetching a list of dropdown entries for an employee code.
 */
using HRMSMobAapp.Models;

namespace HRMSMobAapp.Repository;

public interface IDropdownService
{
    Task<List<Dropdownlist>> GetLaveCategory_byEmpCode(string EmpCode);
}
