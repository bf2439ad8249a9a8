/*
 * Tracks whether a flight path is free (Ready), in use (Occupy) or just released (Recover), and
 * plays the path animation while a ghost rides it. AnimeEnd sets the flag that GhostTarget polls
 * to recover its ghost.
 */
using UnityEngine;

public class GhostPath : MonoBehaviour {
    public enum State {
        Ready,
        Occupy,
        Recover,
    }

    public State state;

    public bool animeEnd = false;

    public Animation anime;
    public string animename;

    public void Awake() {
        // Starting in Recover lets GhostPitcher promote the path to Ready and queue it on its
        // first Update.
        state = State.Recover;
    }

    void AnimeEnd() {
        animeEnd = true;
    }

    public void Run() {
        animeEnd = false;
        state = State.Occupy;
        anime.Play(animename);
    }

    public void Stop() {
        animeEnd = false;
        state = State.Recover;
        anime.Stop();
    }
}
