// Stand-in for Photon PUN: one offline client that is the master; prefabs are instantiated by name and RPCs are called
// on this client at once.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Photon.Pun
{
    public enum RpcTarget { All }

    public static class PhotonNetwork
    {
        public static bool OfflineMode = true;
        public static bool IsMasterClient => true;

        /// <summary>The prefabs that can be instantiated by name.</summary>
        public static readonly Dictionary<string, GameObject> PrefabPool = new Dictionary<string, GameObject>();

        public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group = 0) =>
            Object.Instantiate(PrefabPool[prefabName], position, rotation, null);

        public static void Destroy(GameObject targetGo) => Object.Destroy(targetGo);
    }

    public class PhotonView : MonoBehaviour
    {
        public bool IsMine => true;

        /// <summary>Calls the named method on this view's object.</summary>
        public void RPC(string methodName, RpcTarget target, params object[] parameters)
        {
            foreach (var component in GetComponents<MonoBehaviour>())
                component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    ?.Invoke(component, BindingFlags.DoNotWrapExceptions, null, parameters, null);
        }
    }
}
