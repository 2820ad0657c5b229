/*
 * A class with only an empty constructor; it holds no state.
 */
namespace DoorAndroid
{
    public class LDNetwork
    {
        public LDNetwork()
        {

        }
    }
}
