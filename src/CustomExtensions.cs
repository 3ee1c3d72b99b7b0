/*
 * Lets a GameObject array call GameObjectUtils' recursive activate and deactivate helpers directly
 * as its own extension methods.
 */
using UnityEngine;
using Dravevia;

namespace CustomExtensions {
    public static class GameObjectArrayExtensions {

        public static void ActivateRecursively(this GameObject[] gameObjects) {
            GameObjectUtils.ActivateRecursively(gameObjects);
        }

        public static void DeactivateRecursively(this GameObject[] gameObjects) {
            GameObjectUtils.DeactivateRecursively(gameObjects);
        }
    }
}
