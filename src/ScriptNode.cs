/*
 * Base node of a play graph: Play records the step and runs OnPlay, and Next runs OnNext and then
 * plays every successor at step plus one.
 */
using UnityEngine;

public abstract class ScriptNode : MonoBehaviour {

    public ScriptNode[] nextNodes;

    protected int step = -1;

    #region Callback methods abstract.
    protected abstract void OnPlay();
    protected abstract void OnNext();

    public abstract void Reset();
    #endregion

    #region Public methods.
    public void Play(int step)
    {
        this.step = step;
        OnPlay();
    }
    public void Next()
    {
        OnNext();

        if(nextNodes != null)
            foreach (ScriptNode node in nextNodes)
                node.Play(step + 1);
    }
    /// <summary>
    /// Only successor i is played, so i must be a valid index.
    /// </summary>
    public void Next(int i)
    {
        OnNext();

        if (nextNodes != null)
            nextNodes[i].Play(step + 1);
    }
    #endregion

}
