/*
 * Declares three parameterless methods, init, stop and changeOption, for implementing classes.
 */
using UnityEngine;

public interface IControlsUi
{
    void init();
    void stop();
    void changeOption();
}
