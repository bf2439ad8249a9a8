/*
 * Groups child nodes into a sub-sequence: playing it starts its first child, and a later Play
 * while that sequence runs passes control on to its own successors.
 */
using UnityEngine;
using System.Collections;

public class ScriptStream : ScriptNode
{

    public ScriptNode[] childNodes;

    public bool autoFindChilds = true;

    /// <summary>
    /// Static, so the list is shared by every ScriptStream instance.
    /// </summary>
    protected static ArrayList runningStream = new ArrayList();
    protected static void PlayStream(ScriptStream ss)
    {
        runningStream.Add(ss);
    }
    protected static void StopStream(ScriptStream ss)
    {
        runningStream.Remove(ss);
    }
    protected static void StopOtherStream()
    {

    }
    protected bool isInStream = false;//can't play two same object in same time

    #region MonoBehaviour callbacks.
    void Start()
    {
        if (autoFindChilds)
        {
            ArrayList a = new ArrayList();
            // The result also holds this component and skips inactive objects, so the self check
            // keeps the stream from listing itself as a child.
            ScriptNode[] ns = base.GetComponentsInChildren<ScriptNode>(false);
            foreach (ScriptNode n in ns)
            {
                if (n != this && n.transform.IsChildOf(transform))
                    a.Add(n);
            }
            childNodes = a.ToArray(typeof(ScriptNode)) as ScriptNode[];
        }
        if (childNodes == null)
            return;
        foreach (ScriptNode n in childNodes)
            n.Reset();
    }
    #endregion

    #region ScriptNode callbacks.
    protected override void OnPlay()
    {
        if (isInStream)
        {
            // Clearing the flag lets the same stream run its children again the next time it is
            // played.
            isInStream = false;//出来后可以重新播放
            Next();
        }
        else
        {
            if (childNodes == null || childNodes.Length == 0)
                Next();
            else
            {
                isInStream = true;
                // Only the first child is started; the others run through their own nextNodes
                // links.
                childNodes[0].Play(step + 1);
            }
        }
    }
    protected override void OnNext()
    {

    }
    public override void Reset()
    {
        isInStream = false;
        if (childNodes == null)
            return;
        foreach (ScriptNode n in childNodes)
            n.Reset();
    }
    #endregion
}
