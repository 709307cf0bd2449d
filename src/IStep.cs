/*
 * Two-member contract whose CheckValid and Skip methods each return a bool.
 */
namespace TaltaVik
{
    internal interface IStep
    {
        bool CheckValid();
        bool Skip();
    }
}
