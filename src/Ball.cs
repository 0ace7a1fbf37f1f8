/*
 * Moves the ball by setting its Rigidbody2D velocity and reacts to contacts by tag. Solid hits on
 * drawn lines, obstacles and walls play a sound, spawn a pooled effect and set the ball to full
 * speed along its current direction. Trigger hits refill ink, collect coins or start game over at
 * the bottom wall.
 */
using UnityEngine;

public class Ball : MonoBehaviour
{
    public float maxVelocity = 11f;
    public float reduceInk = 13f;

    private Vector2 tempVelocity;
    private float angle;
    private Rigidbody2D rgdBdy;


    void Awake()
    {
        rgdBdy = gameObject.GetComponent<Rigidbody2D>();
    }

    public void MoveBall(Vector2 direction)
    {
        rgdBdy.velocity = direction;
    }

    public void StopBall()
    {
        rgdBdy.velocity = new Vector2(0f,0f);
    }
    private Vector2 BounceSpeedCorrection(float bounceSpeed, float bounceAngle)
    {
        // Only one axis is corrected. A component under 0.75 in magnitude is pushed out to ±0.75,
        // checking x first, and an x of exactly 0 goes to +0.75. For example, at speed 11 and
        // angle 1.55 rad, x is about 0.23, so the result is (0.75, about 11).
        Vector2 direction = new Vector2(bounceSpeed * Mathf.Cos(bounceAngle), bounceSpeed * Mathf.Sin(bounceAngle));

        if (direction.x > -0.75f && direction.x < 0.75f)
        {
            return (direction.x < 0) ? new Vector2(-0.75f, direction.y) : new Vector2(0.75f, direction.y);
        }
        if (direction.y > -0.75f && direction.y < 0.75f)
        {
            return (direction.y < 0) ? new Vector2(direction.x, -0.75f) : new Vector2(direction.x, 0.75f);
        }
        return direction;
    }

    public Vector2 BounceSpeed(float bounceSpeed, float angle)
    {
        return new Vector2(bounceSpeed * Mathf.Cos(angle), bounceSpeed * Mathf.Sin(angle));
    }

    void OnCollisionEnter2D(Collision2D collision)
    {

        tempVelocity = rgdBdy.velocity;
        // angle keeps the current direction of travel; each branch below only resets the speed to
        // maxVelocity along it.
        angle = Mathf.Atan2(tempVelocity.y, tempVelocity.x);
        switch (collision.gameObject.tag)
        {
            case "Line":
                AudioManager.Instance.PlayEffects(AudioManager.Instance.ballBumb);
                ObjectPooler.Instance.CreateEffect(collision.contacts[0].point);
                // The drawn line is destroyed on its first hit, so each stroke deflects the ball
                // once.
                Destroy(collision.gameObject);
                rgdBdy.velocity = BounceSpeed(maxVelocity, angle);
                break;
            case "Obstacle":
                AudioManager.Instance.PlayEffects(AudioManager.Instance.ballBumb);
                // The value is taken as a percentage of the bar, so 13 removes 0.13 of the ink.
                InkManager.Instance.ReduceInk(reduceInk);
                collision.gameObject.GetComponent<Obstacle>().HideObstacle();
                ObjectPooler.Instance.CreateEffect(collision.contacts[0].point);
                rgdBdy.velocity = BounceSpeed(maxVelocity, angle);
                break;
            case "Wall":
                AudioManager.Instance.PlayEffects(AudioManager.Instance.ballBumb);
                ObjectPooler.Instance.CreateEffect(collision.contacts[0].point);
                rgdBdy.velocity = BounceSpeedCorrection(maxVelocity, angle);
                break;
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        switch (collision.gameObject.tag)
        {
            case "Fill":
                AudioManager.Instance.PlayEffects(AudioManager.Instance.fillInk);
                InkManager.Instance.FillInk();
                // Each collected filler is replaced by a new one, and the collected one is
                // destroyed below.
                GameManager.Instance.SpawnInkFiller();
                Destroy(collision.gameObject);
                ScoreManager.Instance.UpdateScore(10);
                break;
            case "Coin":
                collision.gameObject.GetComponent<Coin>().CollectCoin();
                AudioManager.Instance.PlayEffects(AudioManager.Instance.coin);
                CoinManager.Instance.AddCoins(1);
                break;
            case "BottomWall":
                AudioManager.Instance.PlayEffects(AudioManager.Instance.gameOver);
                GameManager.Instance.PreGameover();
                break;
        }
    }
}
