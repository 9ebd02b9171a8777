/// <summary>
/// No explicit values: 0..3. qty is 4.
/// </summary>
public enum eTunningUpgrade
{
	steering_senesitivity,//pitch
	acceleeration,//gearRest
	suspension_adjustment,//Upgrade
	weigth_distribution,//Upgrade
	qty
}
