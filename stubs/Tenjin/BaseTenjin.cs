// Stand-in for the Tenjin SDK's attribution component, which src/tenjin.cs adds to its hidden "Tenjin" object; the game calls none of its members.
using UnityEngine;

public class BaseTenjin : MonoBehaviour {
}
