/*
 * A Bullet that adds nothing of its own to the base class.
 */
using UnityEngine;

public class BigEyeBullet : Bullet {
}
