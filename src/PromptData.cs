/// <summary>
/// Plain data holder for an on-screen hint; x and y are fractions of the view, so 0.5, 0.5 marks
/// the centre whatever the screen size.
/// </summary>
public class PromptData
{
    //横坐标（0-1）
    public double x { get; set; }
    //纵坐标（0-1）
    public double y { get; set; }
    //提示信息
    public string message { get; set; }
    //箭头指向(up/down/left/right)
    public string arrowDirection { get; set; }
    //点的状态 0已画点 1未画点 2 红色大圆环提示图片
    public int status { get; set; }
}
