// Stand-in for UnityEngine's KeyCode (Unity is not available here): the key names the game and the start use, with Unity's numbers.
namespace UnityEngine
{
    public enum KeyCode
    {
        Space = 32,
        Alpha1 = 49,
        Alpha2 = 50,
        Alpha3 = 51,
        Alpha4 = 52,
        Alpha5 = 53,
        A = 97,
        D = 100,
        P = 112,
        S = 115,
        W = 119,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325
    }
}
