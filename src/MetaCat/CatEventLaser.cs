namespace ValviNia.MetaCat
{
	/// <summary>
	/// The cat asks for the laser until the request is paid, then chases it and goes back to idle.
	/// </summary>
	public class CatEventLaser : CatEvent
	{
		public CatEventLaser(CatEventActivator activator, CatView catView) : base(activator, catView) { }

		public override CatEventId EventId => CatEventId.Laser;
		protected override int Price => 3;

		protected override void Activate() => CatView.SetAnimation("laser_ask", true, false);

		protected override void OnButtonClick()
			=> CatView.SetAnimation("laser_play").Complete += entry => FireComplete();
	}
}
