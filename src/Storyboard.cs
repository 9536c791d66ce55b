/*
 * Keyframed timeline for a scene. Camera, sound, overlay colour and shake items are each kept as
 * two parallel lists, integer key times and values, which the Add methods append to together.
 * CheckSoundTriggers plays a sound only when the time equals a key exactly. CalculateVisuals
 * clamps negative times to zero and gets camera, overlay colour and shake for that time by holding
 * the nearest key or by linear interpolation between neighbouring keys. The search loops stop at
 * the first key later than the time, so keys must be added in ascending order for the results to
 * be correct.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

public class Storyboard
{
    /// <summary>
    /// Replaces the Z of every camera target, so items only supply the target's X and Y.
    /// </summary>
    private float m_targetCameraPositionZ;

    /// <summary>
    /// Each key list lines up index by index with the value list below it; index i in one always
    /// matches index i in the other.
    /// </summary>
    private List<int> m_cameraItemsKey = new List<int>();
    private List<int> m_soundItemsKey = new List<int>();
    private List<int> m_colorItemsKey = new List<int>();
    private List<int> m_shakeItemsKey = new List<int>();

    private List<StoryboardCameraItem> m_cameraItemsValue = new List<StoryboardCameraItem>();
    private List<StoryboardSoundItem> m_soundItemsValue = new List<StoryboardSoundItem>();
    private List<StoryboardColorItem> m_colorItemsValue = new List<StoryboardColorItem>();
    private List<StoryboardShakeItem> m_shakeItemsValue = new List<StoryboardShakeItem>();

    public Storyboard(float targetCameraPositionZ)
    {
        this.m_targetCameraPositionZ = targetCameraPositionZ;
    }

    public void AddCameraItem(int keyframe, StoryboardCameraItem item)
    {
        m_cameraItemsKey.Add(keyframe);
        m_cameraItemsValue.Add(item);
    }

    public void AddSoundItem(int keyframe, StoryboardSoundItem item)
    {
        m_soundItemsKey.Add(keyframe);
        m_soundItemsValue.Add(item);
    }

    public void AddColorItem(int keyframe, StoryboardColorItem item)
    {
        m_colorItemsKey.Add(keyframe);
        m_colorItemsValue.Add(item);
    }

    public void AddShakeItem(int keyframe, StoryboardShakeItem item)
    {
        m_shakeItemsKey.Add(keyframe);
        m_shakeItemsValue.Add(item);
    }

    public void CheckSoundTriggers(int time)
    {
        // IndexOf returns the first match, so with duplicate keys only the first sound plays;
        // calling twice with the same time plays it twice.
        int idx = m_soundItemsKey.IndexOf(time);
        if (idx != -1)
        {
            m_soundItemsValue[idx].SoundEffect.Play();
        }
    }

    public void CalculateVisuals(int time, out Vector3 cameraPosition, out Vector3 cameraTargetPosition, out Color overlayColor, out float shake)
    {
        // Negative times are treated as time zero.
        if (time < 0) time = 0;


        CalculateCamera(time, out cameraPosition, out cameraTargetPosition);
        CalculateOverlayColor(time, out overlayColor);
        CalculateShake(time, out shake);
    }

    /// <summary>
    /// Holds the first key before the first key and the last key after the last, linearly
    /// interpolates between surrounding keys, and yields zero with no keys.
    /// </summary>
    private void CalculateShake(int time, out float shake)
    {
        shake = 0;
        if (m_shakeItemsKey.Count == 0)
        {
            shake = 0;
            return;
        }

        // int.MaxValue marks a bound as not found. The loop leaves min as the last key before the
        // time and max as the first key after it, and stops on an exact hit.
        int min = int.MaxValue;
        int max = int.MaxValue;
        int exact = int.MaxValue;

        int idx;
        for (idx = 0; idx < m_shakeItemsKey.Count; idx++)
        {
            if (m_shakeItemsKey[idx] == time)
            {
                exact = m_shakeItemsKey[idx];
                break;
            }
            else if (m_shakeItemsKey[idx] < time)
            {
                min = m_shakeItemsKey[idx];
            }
            else
            {
                max = m_shakeItemsKey[idx];
                break;
            }
        }

        // No key is at or after the time, so the last earlier key is held; with no key at or
        // before it, the first key is held.
        if (exact == int.MaxValue && max == int.MaxValue)
        {
            exact = min;
        }
        else if (exact == int.MaxValue && min == int.MaxValue)
        {
            exact = max;
        }
        
        if (exact != int.MaxValue)
        {
            // IndexOf maps the key back to its value, taking the first entry when keys repeat.
            shake = m_shakeItemsValue[m_shakeItemsKey.IndexOf(exact)].Shake;
        }
        else
        {
            // Example: keys 10 with shake 2 and 20 with shake 6, at time 15, give blend 0.5 and
            // shake 2 + 4 * 0.5 = 4.
            float blend = (float)(time - min) / (max - min);
            float minShake = m_shakeItemsValue[m_shakeItemsKey.IndexOf(min)].Shake;
            float maxShake = m_shakeItemsValue[m_shakeItemsKey.IndexOf(max)].Shake;

            shake = minShake + (maxShake - minShake) * blend;
        }
    }

    /// <summary>
    /// Uses the same key search and hold rules as CalculateShake; with no keys the overlay is
    /// transparent.
    /// </summary>
    private void CalculateOverlayColor(int time, out Color overlayColor)
    {
        overlayColor = Color.Transparent;
        if (m_colorItemsKey.Count == 0)
        {
            overlayColor = Color.Transparent;
            return;
        }

        int min = int.MaxValue;
        int max = int.MaxValue;
        int exact = int.MaxValue;

        int idx;
        for (idx = 0; idx < m_colorItemsKey.Count; idx++)
        {
            if (m_colorItemsKey[idx] == time)
            {
                exact = m_colorItemsKey[idx];
                break;
            }
            else if (m_colorItemsKey[idx] < time)
            {
                min = m_colorItemsKey[idx];
            }
            else
            {
                max = m_colorItemsKey[idx];
                break;
            }
        }

        if (exact == int.MaxValue && max == int.MaxValue)
        {
            exact = min;
        }
        else if (exact == int.MaxValue && min == int.MaxValue)
        {
            exact = max;
        }

        if (exact != int.MaxValue)
        {
            // FromNonPremultiplied multiplies RGB by alpha, turning the stored straight-alpha
            // colour into the premultiplied form that drawing expects.
            overlayColor = Color.FromNonPremultiplied(m_colorItemsValue[m_colorItemsKey.IndexOf(exact)].Color.ToVector4());
        }
        else
        {
            float blend = (float)(time - min) / (max - min);
            Vector4 minColor = m_colorItemsValue[m_colorItemsKey.IndexOf(min)].Color.ToVector4();
            Vector4 maxColor = m_colorItemsValue[m_colorItemsKey.IndexOf(max)].Color.ToVector4();

            // Each channel is interpolated in the 0 to 1 range and clamped. For example, alpha
            // going from 0 at key 0 to 1 at key 10 gives alpha 0.5 at time 5, and RGB is then
            // scaled by 0.5.
            Vector4 lerpedColor = new Vector4(
                MathH.clamp(minColor.X + (maxColor.X - minColor.X) * blend, 0, 1),
                MathH.clamp(minColor.Y + (maxColor.Y - minColor.Y) * blend, 0, 1),
                MathH.clamp(minColor.Z + (maxColor.Z - minColor.Z) * blend, 0, 1),
                MathH.clamp(minColor.W + (maxColor.W - minColor.W) * blend, 0, 1)
            );

            overlayColor = Color.FromNonPremultiplied(lerpedColor);
        }
    }

    /// <summary>
    /// Tracks indices during the scan instead of calling IndexOf afterwards. After the last key,
    /// the last camera item is held, and the target's Z always comes from m_targetCameraPositionZ.
    /// </summary>
    private void CalculateCamera(int time, out Vector3 cameraPosition, out Vector3 cameraTargetPosition)
    {
        int min = int.MaxValue;
        int max = int.MaxValue;
        int exact = int.MaxValue;

        int minIdx = 0;
        int maxIdx = 0;
        int exactIdx = 0;

        int idx;
        for (idx = 0; idx < m_cameraItemsKey.Count; idx++)
        {
            if (m_cameraItemsKey[idx] == time)
            {
                exact = m_cameraItemsKey[idx];
                exactIdx = idx;
                break;
            }
            else if (m_cameraItemsKey[idx] < time)
            {
                min = m_cameraItemsKey[idx];
                minIdx = idx;
            }
            else
            {
                max = m_cameraItemsKey[idx];
                maxIdx = idx;
                break;
            }
        }

        if (exact == int.MaxValue && max == int.MaxValue)
        {
            exact = min;
            exactIdx = minIdx;
        }

        if (exact != int.MaxValue)
        {
            cameraPosition = m_cameraItemsValue[exactIdx].CameraPosition;
            cameraTargetPosition = new Vector3(m_cameraItemsValue[exactIdx].CameraTargetPosition.X, m_cameraItemsValue[exactIdx].CameraTargetPosition.Y, m_targetCameraPositionZ);
        }
        else
        {
            // Position is interpolated on all three axes, the target on X and Y only. Example: X 0
            // at key 0 and X 50 at key 100, at time 40, give blend 0.4 and X 20.
            float blend = (float)(time - min) / (max - min);
            Vector3 minCameraPosition = m_cameraItemsValue[minIdx].CameraPosition;
            Vector3 maxCameraPosition = m_cameraItemsValue[maxIdx].CameraPosition;
            Vector3 minCameraTargetPosition = new Vector3(m_cameraItemsValue[minIdx].CameraTargetPosition.X, m_cameraItemsValue[minIdx].CameraTargetPosition.Y, m_targetCameraPositionZ);
            Vector3 maxCameraTargetPosition = new Vector3(m_cameraItemsValue[maxIdx].CameraTargetPosition.X, m_cameraItemsValue[maxIdx].CameraTargetPosition.Y, m_targetCameraPositionZ);

            cameraPosition = new Vector3(minCameraPosition.X + (maxCameraPosition.X - minCameraPosition.X) * blend, minCameraPosition.Y + (maxCameraPosition.Y - minCameraPosition.Y) * blend, minCameraPosition.Z + (maxCameraPosition.Z - minCameraPosition.Z) * blend);
            cameraTargetPosition = new Vector3(minCameraTargetPosition.X + (maxCameraTargetPosition.X - minCameraTargetPosition.X) * blend, minCameraTargetPosition.Y + (maxCameraTargetPosition.Y - minCameraTargetPosition.Y) * blend, m_targetCameraPositionZ);
        }
    }
}
