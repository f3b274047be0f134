namespace ValviNia.MetaCat
{
	/// <summary>
	/// The cat asks for food until the request is paid, then eats and goes back to idle.
	/// </summary>
	public class CatEventFood : CatEvent
	{
		public CatEventFood(CatEventActivator activator, CatView catView) : base(activator, catView) { }

		public override CatEventId EventId => CatEventId.Food;
		protected override int Price => 1;

		protected override void Activate() => CatView.SetAnimation("food_ask", true, false);

		protected override void OnButtonClick()
			=> CatView.SetAnimation("food_play").Complete += entry => FireComplete();
	}
}
