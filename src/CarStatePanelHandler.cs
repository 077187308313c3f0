/*
 * Fills the car stats panel from a car controller. Each of the five stat bars tweens its fill over
 * 0.2 seconds, and the name and lives texts are set directly.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CarStatePanelHandler : MonoBehaviour
{
    public Text carName;

    public Image powerSprite;

    public Image durabilitySprite;

    public Image speedSprite;

    public Image nitroSprite;

    public Image handlingSprite;

    // temporary  Dial Panel
    public Text LivesText;

    float[] maxNumbers = { 100, 100, 100, 100, 100 };

    public void populateDialsAndNumbers(CarModelController carModelController)
    {
        CarSpecs carSpecs = carModelController.getCarSpecsStruct();
        // Every stat is divided by maxNumbers[0], which is 100, so a power of 45 fills its bar to
        // 0.45.
        powerSprite.DOFillAmount(carSpecs.power / maxNumbers[0], 0.2f);
        durabilitySprite.DOFillAmount(carSpecs.durabulity / maxNumbers[0], 0.2f);
        speedSprite.DOFillAmount(carSpecs.speed / maxNumbers[0], 0.2f);
        nitroSprite.DOFillAmount(carSpecs.nitro / maxNumbers[0], 0.2f);
        handlingSprite.DOFillAmount(carSpecs.handling / maxNumbers[0], 0.2f);

        carName.text = carModelController.carModel.carName;

        LivesText.text = carModelController.carModel.lives + "";

    }


}
