/*
 * Contract for UI windows: show, hide, draw, resize, and keyboard-driven control navigation.
 */
using UnityEngine;

public interface UIScreen
{
    void HideWindow();

    void ShowWindow();

    void ToggleWindow();

    void DrawWindow();

    void ResizeWindow();

    void CycleActiveControl(bool backward);

    void MoveSelection(KeyCode direction);

    void ActivateControl();
}
