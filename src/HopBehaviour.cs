/*
 * Hops a Rigidbody2D diagonally left or right, but only while it touches the Ground layer, and
 * turns the object's root to face the hop direction. RequestMove can be called every frame,
 * because calls made in mid-air return early.
 */
using UnityEngine;

/// <summary>
/// Values are +1 and -1 so a float sign can be cast straight to a direction, as BabyBehaviour does.
/// </summary>
public enum Directions
{
    Right = 1,
    Left = -1
}

public class HopBehaviour : MonoBehaviour
{
    public float MoveSpeed = 1f;
    private bool _isRequestingMoveRight;
    private bool _isRequestingMoveLeft;
    private Rigidbody2D _rb2d;
    private int _groundLayer;
    private Directions _direction = Directions.Right;
    private Transform _root;

    public bool IsGrounded
    {
        get
        {
            return CheckGrounded();
        }
    }

    // Start is called before the first frame update
    private void Start()
    {
        _rb2d = GetComponent<Rigidbody2D>();

        if (null == _rb2d)
        {
            Debug.LogError("No rigid body found for " + name + "!");
        }

        // GetMask returns a bit mask, the form IsTouchingLayers expects, not a layer index.
        _groundLayer = LayerMask.GetMask("Ground");

        _root = transform.root;
    }

    public void RequestMove(Directions direction)
    {
        if (!IsGrounded) {
            return;
        }

        switch (direction)
        {
            case Directions.Left:
                // Equal x and y speeds launch at 45 degrees, e.g. MoveSpeed 1 gives velocity (-1,
                // 1).
                _rb2d.velocity = new Vector2(
                    -MoveSpeed,
                    MoveSpeed
                );
                break;
            case Directions.Right:
                _rb2d.velocity = new Vector2(
                    MoveSpeed,
                    MoveSpeed
                );
                break;
        }

        if (_direction != direction)
        {
            ChangeDirection(direction);
        }
    }

    private bool CheckGrounded()
    {
        // A null _rb2d reads as not grounded, so RequestMove returns before it uses _rb2d.
        return _rb2d?.IsTouchingLayers(_groundLayer) ?? false;
    }

    private void ChangeDirection(Directions dir)
    {
        _direction = dir;
        Vector2 position = transform.position;

        // Flipping the root mirrors the whole object around Y, then the hopper's own position and
        // rotation are restored so it stays where it was, upright.
        _root.rotation = dir == Directions.Left ? 
            Quaternion.Euler(0, 180, 0) : 
            Quaternion.Euler(0, 0, 0);

        transform.position = position;
        transform.rotation = Quaternion.Euler(0, 0, 0);
    }
}
