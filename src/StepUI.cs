/*
 * Fills one step entry with its vehicle and completion sprites, resizing each widget to fit its
 * sprite, and keeps the description in a public field.
 */
using UnityEngine;

public class StepUI : MonoBehaviour {

    public UI2DSprite VehicleImage;
    public UI2DSprite CompletedImage;

    [HideInInspector]
    public string Description;

    public void LoadInformation(Sprite vehicleImage, string description, Sprite completedImage)
    {
        VehicleImage.sprite2D = vehicleImage;
        VehicleImage.MakePixelPerfect();

        Description = description;

        CompletedImage.sprite2D = completedImage;
        CompletedImage.MakePixelPerfect();
    }



}
