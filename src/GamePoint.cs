/*
 * The goal trigger. It tints its child particle effect yellow at start. When an object tagged
 * Player enters, it turns the tint green, plays the particles and the reach sound, and tells the
 * object to remove itself as a win.
 */
using UnityEngine;

public class GamePoint : MonoBehaviour 
{
    public ParticleSystem ps;

    void Start ()
    {
        this.ps = this.transform.Find("GamePointBallEffect").GetComponent<ParticleSystem>();
        // Components are written on a 0–255 scale and divided by 255 to get Unity's 0–1 range, so
        // alpha 128 becomes about 0.5.
        this.ps.GetComponent<ParticleSystemRenderer>().material.SetColor("_TintColor", new UnityEngine.Color(255,255,0,128) / 255);
    }

	void  OnTriggerEnter (Collider other)
    {
        if(other.gameObject.tag != "Player")
            return;

        this.ps.GetComponent<ParticleSystemRenderer>().material.SetColor("_TintColor", new UnityEngine.Color(0,255,23,255) / 255);
        ps.Play();
        Singleton<BallAudioCtrl>.Instance.PlayReachPoint();
        // Passing true marks a win, so Player.RemoveBallAndGameOver does not call GameLose.
        other.gameObject.SendMessage("RemoveBallAndGameOver", true, SendMessageOptions.DontRequireReceiver);
    }

}
