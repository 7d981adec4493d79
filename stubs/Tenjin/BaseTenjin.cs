// Stand-in for the Tenjin SDK's attribution component, the type src/Tenjin.cs keeps its instances as; the game calls none of its members.
using UnityEngine;

public class BaseTenjin : MonoBehaviour {
}
