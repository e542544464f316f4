/*
 * Declares a callback type that receives adjusted integer and scaled double mouse coordinates.
 */
namespace IxreTro.Module.Win.WinForms {
    public delegate void CustomMouseHandler(object sender, int adjustedX, int adjustedY, double scaledX, double scaledY);

}
