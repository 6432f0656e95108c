/// <summary>
/// A record from the config tables holding one user's login details.
/// </summary>
public class UserConnect : ConfigData {
    public string ID; //编码
    public string Name; //姓名
    public string Password; //密码
    public string Mobile; //手机号码

    public UserConnect()
    {
    }
}
