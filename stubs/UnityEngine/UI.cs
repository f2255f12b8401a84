// Stand-in for the engine's UI Selectable, which ShoppingManagement only declares a field of.
namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
    }
}
