/*
 * Marks an object as an enemy of one kind, with a number of its own.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{
    public EnemyType enemyType;
    public int id;
}
