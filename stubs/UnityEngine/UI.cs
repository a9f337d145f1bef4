// Platzhalter für die Unity-Engine: Text.
namespace UnityEngine.UI;

public class Text : Component
{
    public string text = "";
}
