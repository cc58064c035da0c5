/*
 * Turns player input into bird actions each frame: Chirp plays the attached PlayableDirector and
 * sends the hopper's position through OnTweet to every BabyBehaviour registered at Start, the
 * horizontal axis asks the hopper to hop, and R reloads the active scene.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

[System.Serializable]
public class TweetEvent : UnityEvent<Vector2>
{

}

public class BirdBehaviour : MonoBehaviour
{
    private PlayableDirector _director;
    private HopBehaviour _hopper;
    public TweetEvent OnTweet;

    // Start is called before the first frame update
    private void Start()
    {
        _director = GetComponent<PlayableDirector>();

        _hopper = GetComponentInChildren<HopBehaviour>();

        // Babies are looked up only once here, so any created later are never subscribed.
        foreach (BabyBehaviour baby in FindObjectsOfType<BabyBehaviour>()) {
            OnTweet.AddListener(baby.ParseBirdCall);
        }
    }

    // Update is called once per frame
    private void Update()
    {
        CheckInputs();
    }

    public void CheckInputs()
    {
        // The state check stops a held Chirp from firing again until the timeline has stopped
        // playing.
        if (Input.GetButton("Chirp") && _director.state != PlayState.Playing)
        {
            _director.Play();

            OnTweet.Invoke(_hopper.transform.position);
        }

        if (Input.GetAxisRaw("Horizontal") > 0)
        {
            _hopper.RequestMove(Directions.Right);
        }
        else if (Input.GetAxisRaw("Horizontal") < 0)
        {
            _hopper.RequestMove(Directions.Left);
        }

        if (Input.GetKeyDown(KeyCode.R))
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
    }
}
