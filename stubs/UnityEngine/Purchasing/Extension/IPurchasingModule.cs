// Stand-in for UnityEngine.Purchasing.Extension.IPurchasingModule: a store module handed to the configuration builder.
namespace UnityEngine.Purchasing.Extension
{
    public interface IPurchasingModule
    {
    }
}
