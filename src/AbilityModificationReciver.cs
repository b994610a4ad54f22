/*
 * Keeps a lazily created list of AbilityModification objects on a game object, with add, remove
 * and clear calls that do nothing on null input or an empty list.
 */
using UnityEngine;
using System.Collections.Generic;

public class AbilityModificationReciver : MonoBehaviour {

        #region Variables
    public float SpeedEffect;

    /// <summary>
    /// Created on the first Add and null until then, which Remove and Clear check for; duplicates
    /// are allowed, and List.Remove takes out only the first match.
    /// </summary>
    List<AbilityModification> modificationBuffer;

        #endregion

        #region Methods

    public void Add(AbilityModification _modification) {
        if (_modification == null) {
            return;
        }

        if (modificationBuffer == null) {
            modificationBuffer = new List<AbilityModification>();
        }

        modificationBuffer.Add(_modification);
    }

    public void Remove(AbilityModification _modification) {
        if (_modification == null || modificationBuffer == null || modificationBuffer.Count == 0) {
            return;
        }
        modificationBuffer.Remove(_modification);
    }

    public void Clear() {
        if (modificationBuffer == null || modificationBuffer.Count == 0) {
            return;
        }
        modificationBuffer.Clear();
    }



    void RecalcSpeedEffect() {

    }

        #endregion
}
