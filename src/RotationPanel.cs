/*
 * Turns pointer drags on a UI image into a look control: horizontal drag yaws the player, vertical
 * drag pitches the chest, and pitch is clamped to about ±66 degrees.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Image))]
public class RotationPanel : MonoBehaviour, IDragHandler, IEndDragHandler
{
    public Transform player;
    public Transform chest;
    public float sensX;
    public float sensY;

    public void OnDrag(PointerEventData data)
    {
        this.player.Rotate(new Vector3(0.0f, data.delta.x * this.sensX, 0.0f));
        this.chest.Rotate(new Vector3(-data.delta.y * this.sensY, 0.0f, 0.0f));
        // Dividing by 57.32 converts degrees to radians. A cosine below 0.4 means the pitch is
        // beyond about 66.4 degrees, and the sign of the sine picks the limit to snap to: 293.6 or
        // 66.4.
        if (Math.Sin(this.chest.localEulerAngles.x / 57.32) < 0.0 && Math.Cos(this.chest.localEulerAngles.x / 57.32) < 0.4f)
            this.chest.localEulerAngles = new Vector3(360f - (float) Math.Acos(0.4) * 57.32f, this.chest.localEulerAngles.y, this.chest.localEulerAngles.z);
        else if (Math.Sin(this.chest.localEulerAngles.x / 57.32) > 0.0 && Math.Cos(this.chest.localEulerAngles.x / 57.32) < 0.4f)
            this.chest.localEulerAngles = new Vector3((float) Math.Acos(0.4) * 57.32f, this.chest.localEulerAngles.y, this.chest.localEulerAngles.z);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
    }
}
