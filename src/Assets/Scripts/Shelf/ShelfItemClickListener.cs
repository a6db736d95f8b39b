/**
 * 功能描述：娃娃监听
 **/
public class ShelfItemClickListener 
{
	/// <summary>
	/// Empty virtual click handler that subclasses override to react to a click.
	/// </summary>
	public virtual void OnClick(){
		
	}
	
}
