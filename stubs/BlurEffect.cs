// Stand-in for the BlurEffect image effect: a component with no members, since nothing renders here.
using UnityEngine;

public class BlurEffect : MonoBehaviour
{
}
