/*
 * Sets the active state of arrays of GameObjects, either on each object alone or down its whole
 * hierarchy, and counts the GameObjects found in the scene. Activate and Deactivate share one loop
 * shape, and the recursive wrappers only fix the flag to true.
 */
using UnityEngine;
using Dravevia;

namespace Dravevia {
    ///
    /// Convenience function for bulk Activate GameObjects in Scene
    ///
    public class GameObjectUtils {

        ///
        /// Activate array of GameObjects
        ///
        public static void Activate(GameObject[] gameObjects, bool recursive) {
            foreach (GameObject go in gameObjects) {
                // Unity's bool conversion is false for null and destroyed entries, so those are
                // passed over without error.
                if (go) {
                    if (recursive) {
                        // SetActiveRecursively sets this object and every descendant; the other
                        // branch changes only this object's own flag.
                        go.SetActiveRecursively(true);
                    }
                    else {
                        go.active = true;
                    }
                }
            }
        }

        /// 
        /// Deactivate array of GameObjects
        ///
        public static void Deactivate(GameObject[] gameObjects, bool recursive) {
            foreach (GameObject go in gameObjects) {
                if (go) {
                    if (recursive) {
                        go.SetActiveRecursively(false);
                    }
                    else {
                        go.active = false;
                    }
                }
            }
        }

        ///
        /// Convenience function to Activate an array of GameObjects recursively
        /// 
        public static void ActivateRecursively(GameObject[] gameObjects) {
            Activate(gameObjects, true);
        }

        ///
        /// Convenience function to Deactivate an array of GameObjects recursively
        /// 
        public static void DeactivateRecursively(GameObject[] gameObjects) {
            Deactivate(gameObjects, true);
        }

        public static int NumActive(bool rootOnly) {
            // Collects the scene's GameObjects. rootOnly then counts only those whose transform
            // has no parent.
            GameObject[] gameObjects = Object.FindSceneObjectsOfType(typeof(GameObject)) as GameObject[];
            int count = 0;

            if (rootOnly) {
                foreach (GameObject go in gameObjects) {
                    if (go.transform.parent == null) {
                        ++count;
                    }
                }
            }
            else {
                // Without rootOnly, every found object is counted, children included. No active
                // flag is checked anywhere in this method.
                count = gameObjects.Length;
            }

            return count;
        }
    }
}
