/*
 * Base for enemy controllers: holds a reset position and a run speed, and makes every subclass
 * supply its own bounceout.
 */
using UnityEngine;

public abstract class CEnemyParents : MonoBehaviour {
    protected Vector3 resetpos;
    public float speed = 0.016f;

    void Start() {
    }

    void Update() {
    }

    public abstract void bounceout();
}
