/// <summary>
/// Imported by CarAudio, CarCreater, CarSprayOfWaterTrigger and Wheel; they use nothing from it.
/// </summary>
namespace GameSystem
{
}
