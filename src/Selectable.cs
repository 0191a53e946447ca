/// <summary>
/// Contract for objects that can be selected, deselected and give selection text.
/// </summary>
public interface Selectable
{
    void Select();

    void Deselect();

    string GetSelectionDisplayText();
}
