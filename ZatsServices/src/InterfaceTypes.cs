/*
 * Lists connection interface kinds, numbered upward from COM = 0.
 */
namespace Zats.Services
{
    [System.Serializable]
    public enum InterfaceTypes
    {
        COM,
        UDP,
        TCP,
        DTLS1,
        HTTP,
        MQTT,
    }
}
