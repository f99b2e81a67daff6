namespace HRMSMobAapp.Models;

/// <summary>
/// One signed-in employee as the login call returns it, with the session's tokens.
/// </summary>
public class LoginResponse
{
    public string Token { get; set; }
    public string RefreshToken { get; set; }
    public int UserID { get; set; }
    public string UserName { get; set; }
    public int CompanyID { get; set; }
    public string Company { get; set; }
    public int BranchID { get; set; }
    public string Branch { get; set; }
    public int EmpID { get; set; }
    public string EmpCode { get; set; }
    public string EmpName { get; set; }
}
