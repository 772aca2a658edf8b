/*
 * Turns on the ParticleEmitter's emission as a coroutine at start, then switches it off after 0.2
 * seconds.
 */
using System.Collections;
using System;
using UnityEngine;

[Serializable]
public class Tiresmoke : MonoBehaviour
{

	public virtual System.Collections.IEnumerator Start ()
    {
        ParticleEmitter emitter = GetComponent<ParticleEmitter>();
        emitter.emit = true;
        yield return new WaitForSeconds(0.2f);

        emitter.emit = false;
    }
    public virtual void Main ()
    {
    }
}
