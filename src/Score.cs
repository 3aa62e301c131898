using UnityEngine;

public class Score
{
	/// <summary>
	/// The default constructor leaves this null and the click count 0.
	/// </summary>
	private string playerName;   
	private int numberOfClicks = 0;
  //Default constructor 默认的构造函数
    public Score ()
	{
    
	}
  //定义Score构造函数，有playerName和numberOfClicks参数
    public Score(string playerName, int numberOfClicks)
	{
		//The this keyword is a reference variable that refers to the current object.
		//this这个关键字是一个指向当前对象的引用变量 。
        //意思是解释当前的构造函数的参数的值都是传进来的
        this.playerName = playerName;
        this.numberOfClicks = numberOfClicks;
	}

	//Return a string with playerName and numberOfClicks in this format 
    //这个方法返回的是每次用到Score类的对象时所显示的内容，见SaveData类
    public override string ToString ()
	{
        // Example: name "Player" with 3 clicks gives "Player - 3". A null name concatenates as
        // empty and gives " - 3".
        return this.playerName + " - " + this.numberOfClicks;
	}
}
