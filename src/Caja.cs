using UnityEngine;

/// <summary>
/// A crate a rabbit pushes: while pushed (Empujar, sent on every step of the push with the sign
/// of the push) it slides along z at the 1.8 the rabbit keeps to; it stops when the push ends.
/// </summary>
[System.Serializable]
public class Caja : MonoBehaviour {

	public float velocidad = 1.8f;

	public virtual void Empujar(float direccion)
	{
		Vector3 v = rigidbody.velocity;
		v.z = direccion * velocidad;
		rigidbody.velocity = v;
	}

	public virtual void DejarDeEmpujar()
	{
		Empujar(0);
	}
}
