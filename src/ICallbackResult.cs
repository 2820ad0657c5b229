/*
 * Callback contract that receives one untyped result object.
 */
namespace DoorAndroid
{
    public interface ICallbackResult
    {
        void OnBackResult(object result);
    }
}
