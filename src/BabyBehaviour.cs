using System.Collections;
using UnityEngine;
using UnityEngine.Playables;

public class BabyBehaviour : MonoBehaviour
{
    public float TargetDistance = .5f;
    public float TargetOffsetX = 1f;
    private PlayableDirector _director;
    private HopBehaviour _hopper;
    private bool _isMoving;
    public Vector2 TargetOffset;

    // Start is called before the first frame update
    private void Start()
    {
        _director = GetComponent<PlayableDirector>();

        _hopper = GetComponentInChildren<HopBehaviour>();

        TargetOffset = new Vector2(TargetOffsetX, 0f);
    }

    public void ParseBirdCall(Vector2 position)
    {
        Debug.Log(name + " heard the call!");

        // Stopping the old coroutine first keeps two loops from steering the same hopper toward
        // different spots.
        if (_isMoving)
        {
            StopAllCoroutines();

            _isMoving = false;
        }

        StartCoroutine(MoveToPosition(position));
    }

    public IEnumerator MoveToPosition(Vector2 position)
    {
        _isMoving = true;

        // Loops once per frame until the hopper's x is within TargetDistance of a spot
        // TargetOffset.x to the left of the call, e.g. call at x=4 with offset 1 aims at x=3.
        while (
            Mathf.Abs(
                    position.x - TargetOffset.x - _hopper.transform.position.x
                ) > TargetDistance
            )
        {
            // Mathf.Sign returns 1 when the gap is zero, so a zero gap still casts to Right; the
            // Directions cast relies on Right=1 and Left=-1.
            _hopper.RequestMove(
                (Directions) Mathf.Sign(
                    position.x - TargetOffset.x - _hopper.transform.position.x
                )
            );

            yield return null;
        }

        _isMoving = false;
    }
}
