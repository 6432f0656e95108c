/**
WebLngLat经纬度地址网页回传解析结构类
*/
public class WebLngLat : ConfigData {
    /// <summary>
    /// Public fields receive the parsed reply, with result as a nested NetMapResult.
    /// </summary>
    public int status;
    public NetMapResult result;
    public int precise;
    public int confidence;
    public string level;

    public WebLngLat()
    {
    }
}
