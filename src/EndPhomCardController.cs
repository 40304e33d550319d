/*
 * A scene component that only carries a public list of game objects, ListPhom.
 */
using System.Collections.Generic;
using UnityEngine;

public class EndPhomCardController : MonoBehaviour
{
    public List<GameObject> ListPhom;
}
