/*
 * Checks two rules of RequestDataModel by parsing its JSONObject output back with MiniJSON: how
 * the login signature is built and how an object is flattened into an HTTP query string.
 */
using System.Collections;
using Xunit;

public class RequestRuleTests
{
    static IDictionary Parse(JSONObject message)
    {
        return (IDictionary)MiniJSON.Json.Deserialize(message.ToString());
    }

    [Fact]
    public void LoginHashIsSha1OfTimeSaltAndDeviceInThatOrder()
    {
        BaseGameController.appConfig = new AppConfig();
        BaseGameController.appConfig.DeviceId = "device-1";
        IDictionary login = Parse(RequestDataModel.loginData("bob", "pw"));
        string time = login["t"].ToString();
        // The signature s must be the SHA-1 of t, then the salt, then the device id, joined in
        // that order; reordering any part changes the hash.
        Assert.Equal(SYSAZAClientUtil.HashSHA1(time + "HASH_SALT_PLACEHOLDER" + "device-1"), login["s"]);
        // MiniJSON returns whole numbers as long, which is why the expected value is 0L.
        Assert.Equal(0L, login["f"]);
    }

    [Fact]
    public void HttpRequestStringKeepsFieldOrderAndDropsQuotes()
    {
        BaseGameController.appConfig = new AppConfig();
        BaseGameController.appConfig.Version = "1.2";
        // Fields keep their order and string values appear without quotes, as c=1.2; an object
        // with no fields gives an empty string.
        Assert.Equal("0=50&a=1&b=1&c=1.2&g=2", RequestDataModel.GetStringHttpRequest(RequestDataModel.GetAppConfig()));
        Assert.Equal("", RequestDataModel.GetStringHttpRequest(new JSONObject(JSONObject.Type.OBJECT)));
    }
}
