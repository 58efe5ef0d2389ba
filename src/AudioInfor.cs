/*
 * Pairs an audio clip with an effect type in two private fields.
 */
using UnityEngine;

public class AudioInfor {
    private AudioClip clip;
    private AudioEffectTypes type;
}
