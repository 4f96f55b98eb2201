/*
 * While an object tagged "Player2" touches this body, each physics step turns that object's z
 * velocity into a slide amount. The slide moves the canaleta transform along its local z axis,
 * rotates this object about x and sets the speed of every rueda child animation. It also plays a
 * sliding sound with two dust effects. A slide that would pass either z limit stops the wheels and
 * plays topeSound once instead. The collision callbacks set and clear the rabbit field, which
 * decides which branch FixedUpdate takes.
 */
using System;
using UnityEngine;

[Serializable]
public class Sandia : MonoBehaviour
{
    private GameObject rabbit;

    public GameObject rueda;

    public Transform canaleta;

    public AudioClip slidingSound;

    public AudioClip topeSound;

    /// <summary>
    /// True after a limit was hit, so topeSound and the dust stop run on the first blocked step
    /// only; reset when sliding resumes.
    /// </summary>
    private bool tope;

    public ParticleSystem polvo1;

    public ParticleSystem polvo2;

    public virtual void Start()
    {
        foreach (Transform child in this.rueda.transform)
        {
            // Wheel animations start frozen and turn only while FixedUpdate drives them.
            child.gameObject.animation[child.gameObject.animation.clip.name].speed = 0f;
        }
    }

    public virtual void FixedUpdate()
    {
        if (this.rabbit != null)
        {
            // For example, deltaTime 0.02 and z velocity 5 give slide = -0.02 * 5 * 10 = -1.0, so
            // canaletaZ moves by -1.0 * 0.02 = -0.02.
            float slide = -Time.deltaTime * this.rabbit.rigidbody.velocity.z * 10f;
            float canaletaZ = this.canaleta.localPosition.z;
            canaletaZ += slide * Time.deltaTime;
            // The limits are tested on the candidate position before it is written, so a blocked
            // step leaves canaleta where it was.
            if (canaletaZ <= 2.203116f || canaletaZ >= 6.345808f)
            {
                foreach (Transform child in this.rueda.transform)
                {
                    child.gameObject.animation[child.gameObject.animation.clip.name].speed = 0f;
                }
                if (!this.tope)
                {
                    // Restarts topeSound unless that clip is already playing.
                    if (!this.audio.isPlaying || this.audio.clip == null || this.audio.clip.name != this.topeSound.name)
                    {
                        this.audio.clip = this.topeSound;
                        this.audio.Play();
                    }
                    if (this.polvo1.isPlaying && this.polvo2.isPlaying)
                    {
                        this.polvo1.Stop();
                        this.polvo2.Stop();
                    }
                }
                this.tope = true;
                return;
            }
            if (!this.audio.isPlaying || (this.audio.clip != null && this.audio.clip.name != this.slidingSound.name))
            {
                // A slide under 0.1 in size does not start the sliding sound.
                if (Mathf.Abs(slide) > 0.1f)
                {
                    this.audio.clip = this.slidingSound;
                    this.audio.Play();
                }
            }
            else if (Mathf.Abs(slide) < 0.1f)
            {
                this.audio.Stop();
            }
            if (this.audio.isPlaying && this.audio.clip.name == this.slidingSound.name)
            {
                Debug.Log("Play");
                this.polvo1.Play();
                this.polvo2.Play();
            }
            else if (!this.audio.isPlaying && this.polvo1.isPlaying && this.polvo2.isPlaying)
            {
                Debug.Log("Stop");
                this.polvo1.Stop();
                this.polvo2.Stop();
            }
            Vector3 position = this.canaleta.localPosition;
            position.z = canaletaZ;
            this.canaleta.localPosition = position;
            this.transform.Rotate(new Vector3(1f, 0f, 0f), slide);
            // Keeps one fifth of the rabbit's velocity on each step that slides.
            this.rabbit.rigidbody.velocity = Vector3.Scale(this.rabbit.rigidbody.velocity, new Vector3(0.2f, 0.2f, 0.2f));
            foreach (Transform child in this.rueda.transform)
            {
                child.gameObject.animation[child.gameObject.animation.clip.name].speed = slide;
            }
            this.tope = false;
            return;
        }
        else
        {
            // Only the sliding clip is stopped, so a topeSound still playing can finish.
            if (this.audio.clip != null && this.audio.clip.name == this.slidingSound.name && this.audio.isPlaying)
            {
                this.audio.Stop();
            }
            if (this.polvo1.isPlaying && this.polvo2.isPlaying)
            {
                this.polvo1.Stop();
                this.polvo2.Stop();
            }
        }
    }

    public virtual void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Player2")
        {
            Rabbit rabbit = (Rabbit) collision.gameObject.GetComponent(typeof(Rabbit));
            rabbit.OnBomb();
            // From now on, this object's rigidbody velocity drives FixedUpdate.
            this.rabbit = collision.gameObject;
        }
    }

    public virtual void OnCollisionExit(Collision collision)
    {
        if (collision.gameObject.tag == "Player2")
        {
            Rabbit rabbit = (Rabbit) collision.gameObject.GetComponent(typeof(Rabbit));
            rabbit.NotOnBomb();
            // Clearing the reference sends FixedUpdate to its idle branch.
            this.rabbit = null;
            foreach (Transform child in this.rueda.transform)
            {
                child.gameObject.animation[child.gameObject.animation.clip.name].speed = 0f;
            }
        }
    }
}
