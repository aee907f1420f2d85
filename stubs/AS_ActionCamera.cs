// Stand-in for the third-party camera script AS_ActionCamera, which is render code and not in
// these files. The game's scripts only switch its `enabled`.
using UnityEngine;

public class AS_ActionCamera : MonoBehaviour
{
}
