namespace ValviNia.MetaCat
{
	/// <summary>
	/// The cat asks for its balls until the request is paid, then plays and goes back to idle.
	/// </summary>
	public class CatEventBalls : CatEvent
	{
		public CatEventBalls(CatEventActivator activator, CatView catView) : base(activator, catView) { }

		public override CatEventId EventId => CatEventId.Balls;
		protected override int Price => 2;

		protected override void Activate() => CatView.SetAnimation("balls_ask", true, false);

		protected override void OnButtonClick()
			=> CatView.SetAnimation("balls_play").Complete += entry => FireComplete();
	}
}
