using UnityEngine;

/// <summary>
/// BallEditorHelper
/// Functionality for the BallEditor
/// </summary>
public class BallEditorHelper : MonoBehaviour
{
    // Editor Links
    public BallEditor ballEditor;

    // Current Challenge Information
    public ChallengeInfo currentChallengeInfo;
    private int _currentChallengeIdx;

    // Editor Help
    bool _animateEditor = Core.animateEditor;
    string headerText;

    /// <summary>
    /// OnValidate
    /// Update and refresh Editor
    /// </summary>
    void OnValidate()
    {
        // The shown index is one-based, so idx 0 displays as "1/N" of the total challenge count.
        headerText = "Editor - " + (_currentChallengeIdx + 1) + "/" + ChallengeData.instance.GetChallengeCount() + " " + currentChallengeInfo.challengeType + ", balls: " + currentChallengeInfo.nrOfBalls;

        // Runs on every inspector change as well as on a challenge switch, so the editor view is
        // rebuilt each time.
        ballEditor.Refresh();
    }

    /// <summary>
    /// SwitchToChallenge
    /// Sets the current challenge to the idx
    /// </summary>
    /// <param name="idx"></param>
    public void SwitchToChallenge(int idx)
    {
        _currentChallengeIdx = idx;
        currentChallengeInfo = ChallengeData.instance.GetChallengeInfo(idx);
        // Reuses OnValidate so the header and editor refresh on a switch without an inspector
        // edit.
        OnValidate();
    }
}
