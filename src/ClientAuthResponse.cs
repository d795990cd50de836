/*
 * Carries the server's answer to client authentication. A JSON serializer fills the private fields
 * through their JsonProperty keys, and the getters only hand those values back, with no checks or
 * conversion.
 */
using System;

[Serializable]
[Backend(typeof (Client)), Backend(typeof (ClientAuth)), Code("clientAuthResponse")]
public class ClientAuthResponse
{
    [JsonProperty("accessToken")]
    private string accessToken_;
    [JsonProperty("expires")]
    private string expires_;
    /// <summary>
    /// The JSON keys spell "smartfox" in lower case. Binding follows the attribute text, not the
    /// member name.
    /// </summary>
    [JsonProperty("smartfoxPort")]
    private int smartFoxPort_;
    [JsonProperty("smartfoxSecurePort")]
    private int smartFoxSecurePort_;
    [JsonProperty("smartfoxServer")]
    private string smartFoxServer_;
    [JsonProperty("userId")]
    private string userId_;
    /// <summary>
    /// Bound to the "network" key but given no getter, so outside code cannot read it through this
    /// class.
    /// </summary>
    [JsonProperty("network")]
    private object miscParams_;

    public string AccessToken
    {
        get
        {
            return this.accessToken_;
        }
    }

    public string Expires
    {
        get
        {
            return this.expires_;
        }
    }

    public int SmartFoxPort
    {
        get
        {
            return this.smartFoxPort_;
        }
    }

    public int SmartFoxSecurePort
    {
        get
        {
            return this.smartFoxSecurePort_;
        }
    }

    public string SmartFoxServer
    {
        get
        {
            return this.smartFoxServer_;
        }
    }

    public string UserId
    {
        get
        {
            return this.userId_;
        }
    }
}
