/*
 * Namespace holding a single class that declares no members.
 */
namespace Popups
{
    public class PopupManager
    {
    }
}
