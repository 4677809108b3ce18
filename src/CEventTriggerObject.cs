/*
 * Empty component: its start, update and trigger handlers do nothing.
 */
using UnityEngine;

public class CEventTriggerObject : MonoBehaviour {
    void Start() {

    }

    void Update() {

    }

    void OnTriggerEnter(Collider coll) {

    }
}
