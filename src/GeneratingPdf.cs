/*
 * Builds a quotation PDF with iTextSharp and can mail a finished PDF over SMTP. Instance creates
 * the single object on first use, and its constructor fixes the nine column titles and takes the
 * logo texture. Open writes the whole file in one pass: logo, title, a two-column salesperson and
 * client table, then one product table. In that table each product group gets a name row, a
 * repeated header row, one row per item and a subtotal row, followed by an order summary row and
 * footer notes. The helpers use the document and fonts that Open sets, so they only work during an
 * Open call.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.Net.Mail;
using UnityEngine.UI;
using UnityEngine;
using System.IO;
using Font = iTextSharp.text.Font;
using Image = iTextSharp.text.Image;

public class GeneratingPdf {
    static GeneratingPdf instance;

    public Texture2D iconTexture;

    Document document;

    PdfWriter writer;

    Font titlefont;

    Font cellFont;

    Font cellCeneerFont;

    /// <summary>
    /// Column titles; their Count sets the product table's column count, which has to match the
    /// nine widths and the Colspan of 9 used in Open.
    /// </summary>
    List<string> list;

    public static GeneratingPdf Instance {
        get {
            if (instance == null) {
                instance = new GeneratingPdf();
            }
            return instance;
        }
    }

    public Font CreateFont(float fontSize, int fontStyle) {
        // Loads the font file from the app's data folder on every call, with Identity-H encoding
        // and without embedding it.
        BaseFont bfSun = BaseFont.CreateFont(Application.dataPath + "/font/simsun.ttf", "Identity-H", false);
        return new Font(bfSun, fontSize, fontStyle);
    }

    public void Open(ExportData ExprotDataSource, string path) {
        // Unlike CreateFont, Open reads its font from a fixed Windows fonts path, so Open depends
        // on that file being present.
        BaseFont bf = BaseFont.CreateFont("C:/Windows/Fonts/simhei.ttf", "Identity-H", false);
        Rectangle pagesize = new Rectangle(2280f, 3308f);
        document = new Document(pagesize);
        FileStream file = new FileStream(path, FileMode.Create);
        writer = PdfWriter.GetInstance(document, file);
        titlefont = new Font(bf, 20);
        cellFont = new Font(bf, 30);
        cellCeneerFont = new Font(bf, 30);
        // Content can only be added after Open, and the logo goes first so it sits above the
        // title.
        document.Open();
        //添加图片
        SetTitleIcon();

        //添加标题
        Paragraph title = new Paragraph("报价单信息 \n", new Font(bf, 100, 0, iTextSharp.text.BaseColor.Black));
        title.Alignment = 1;
        document.Add(title);
        //添加基本信息
        PdfPTable baseTable = new PdfPTable(2);
        PdfPCell cell = null;
        baseTable.SpacingBefore = 20;
        float[] widths = new float[] { 1025f, 1025f };
        // Widths are relative to the page width, so the two columns split it evenly.
        baseTable.SetWidthPercentage(widths, pagesize);

        cell = new PdfPCell(new Paragraph("业务员信息", cellFont));
        cell.BorderColor = iTextSharp.text.BaseColor.White;
        baseTable.AddCell(cell);
        cell = new PdfPCell(new Paragraph("客户信息", cellFont));
        cell.BorderColor = iTextSharp.text.BaseColor.White;
        baseTable.AddCell(cell);
        var user = string.Format("公司名称:{0}\n联系人:{1}   联系方式:{2}", ExprotDataSource.companyName, ExprotDataSource.userName, ExprotDataSource.userPhone);
        var client = string.Format("客户:{0}\n联系人:{1}   联系方式:{2}", ExprotDataSource.clientName, ExprotDataSource.clientContanctName, ExprotDataSource.clientPhone);
        cell = new PdfPCell(new Paragraph(user, cellFont));
        cell.BorderColor = iTextSharp.text.BaseColor.White;
        baseTable.AddCell(cell);
        cell = new PdfPCell(new Paragraph(client, cellFont));
        cell.BorderColor = iTextSharp.text.BaseColor.White;
        baseTable.AddCell(cell);
        document.Add(baseTable); Paragraph line = new Paragraph("\n");
        document.Add(line);

        PdfPTable table = new PdfPTable(list.Count);
        table.SpacingBefore = 10;
        float[] withss = new float[] { 100f, 250f, 250f, 250f, 100f, 100f, 250f, 250f, 500 };
        table.SetWidthPercentage(withss, pagesize);
        if (ExprotDataSource != null) {
            // Keys are copied into a list so groups can be visited by index, in the dictionary's
            // enumeration order.
            List<string> keys = new List<string>();
            foreach (var key in ExprotDataSource.dicProducts.Keys) {
                keys.Add(key);
            }
            for (int j = 0; j < keys.Count; j++) {
                cell = new PdfPCell();
                cell.Colspan = 9;
                cell.SetLeading(1, 0);
                cell.BorderColor = iTextSharp.text.BaseColor.White;
                // The group name drops the key's last character, so a key "Chairs1" prints as
                // "Chairs"; an empty key makes Remove throw.
                Paragraph contains = new Paragraph(keys[j].Remove((keys[j].Length) - 1), cellCeneerFont);
                contains.Alignment = 0;
                cell.AddElement(contains);
                table.AddCell(cell);
                // The header row is repeated for every group, with a minimum height of 50 instead
                // of the default 200.
                for (int n = 0; n < list.Count; n++) {
                    AddCell(list[n], cell, table, false, 50);
                }

                List<TempNode> nodes = ExprotDataSource.dicProducts[keys[j]];
                double total = 0;
                for (var p = 0; p < nodes.Count; p++) {
                    // Nine cells per item, in the same order as the titles, with the item's
                    // picture in the fourth column.
                    AddCell(nodes[p].ID, cell, table, false);
                    AddCell(nodes[p].Name, cell, table, false);
                    AddCell(nodes[p].Size, cell, table, true);
                    AddImageToCell(nodes[p].texture, cell, table);
                    AddCell(nodes[p].Unit, cell, table, false);
                    AddCell(nodes[p].Number, cell, table, false);
                    AddCell(nodes[p].Price, cell, table, false);
                    AddCell(nodes[p].Count, cell, table, false);
                    AddCell(nodes[p].Description, cell, table, true);

                    // The subtotal adds price times quantity, so Price "12.5" and Number "4" add
                    // 50. The Count column is printed but not summed, and a non-numeric string
                    // makes double.Parse throw.
                    total += double.Parse(nodes[p].Price) * double.Parse(nodes[p].Number);
                }
                cell = new PdfPCell();
                cell.Colspan = 9;
                var count = string.Format("小计:￥{0}\n ", total);
                Paragraph subtotalParagraph = new Paragraph(count, cellCeneerFont);

                // A large left indent pushes the text toward the right side of the full-width
                // cell.
                subtotalParagraph.IndentationLeft = 1380;
                subtotalParagraph.Alignment = 0;
                cell.AddElement(subtotalParagraph);
                table.AddCell(cell);
            }
        }
        cell = new PdfPCell();
        cell.Colspan = 9;
        // These amounts come from the data source as they are; nothing here recalculates them from
        // the subtotals.
        var discount = string.Format("订单总价{0}:       ￥{1}\n定价: 30%:       ￥{2}\n尾款  70%:       ￥{3}\n ", ExprotDataSource.dis, ExprotDataSource.totalCount, ExprotDataSource.disCount, ExprotDataSource.remindCount);
        Paragraph dis = new Paragraph(discount, cellCeneerFont);

        dis.IndentationLeft = 1380;
        dis.Alignment = 0;
        cell.AddElement(dis);
        table.AddCell(cell);

        document.Add(table);

        SetBottomInfo("备注：                                      ");
        SetBottomInfo("1)以上报价有效期30天,图片仅供参考,以实物为准");
        SetBottomInfo("2)以上清单内容涉及具体品牌,型号,产地的产品,仅");
        SetBottomInfo("作为项目质量水平与系统配置的性价比基准,仅供参考");
        SetBottomInfo("3)以上报价为含税价,供货及服务的内容以合同为准");


        // Finishes the PDF; nothing can be added after this. The writer leaves its file open, so it
        // is closed here.
        document.Close();
        file.Close();
    }

    void SetBottomInfo(string info) {
        Paragraph contains = new Paragraph(info, cellCeneerFont);

        contains.IndentationLeft = 1500;
        contains.Alignment = 0;
        document.Add(contains);
    }

    /// <summary>
    /// Private, so Instance is the only way to get an object. The QuotationOrderPanel singleton
    /// must already hold its texture when Instance is first read.
    /// </summary>
    private GeneratingPdf() {
        List<string> titles = new List<string>();
        titles.Add("序号");
        titles.Add("名称");
        titles.Add("规格(mm)");
        titles.Add("产品图片");
        titles.Add("单位");
        titles.Add("数量");
        titles.Add("单价");
        titles.Add("总价");
        titles.Add("材质说明");

        list = titles;

        iconTexture = QuotationOrderPanel.Instance.texture;
    }

    void AddCell(string value, PdfPCell cell, PdfPTable table, bool state, float minHeight = 200) {
        // The passed-in cell is replaced at once, so the caller's cell is never changed; only the
        // table receives the new cell.
        cell = new PdfPCell();
        cell.MinimumHeight = minHeight;

        var paragraph = new Paragraph(value, cellCeneerFont);
        // When state is true, padding is zero for text such as size or description. Otherwise a
        // leading of half the minimum height moves the first line down, for example 100 for the
        // default 200.
        if (state) {
            cell.PaddingRight = cell.PaddingLeft = cell.PaddingTop = cell.Padding = 0;
            paragraph.Alignment = 0;
        } else {
            paragraph.Alignment = 1;
            table.DefaultCell.SetLeading(0, 0);
            paragraph.SetLeading(cell.MinimumHeight / 2, 0);

        }
        // Whichever branch ran, the paragraph ends up centered here.
        paragraph.Alignment = 1;
        cell.AddElement(paragraph);
        table.AddCell(cell);
        if (state) {
            paragraph.MultipliedLeading = 0;
            paragraph.IndentationLeft = 0;
            cell.NoWrap = false;
        }

    }

    void AddImageToCell(Texture2D texture, PdfPCell cell, PdfPTable table) {
        cell = new PdfPCell();
        var value = MakeImage(texture);
        value.Alignment = 1;
        value.ScaleAbsolute(200f, 200f);
        cell.VerticalAlignment = Element.ALIGN_CENTER;
        cell.AddElement(value);
        table.AddCell(cell);

    }

    void SetTitleIcon() {
        Image image = MakeImage(iconTexture);

        image.ScaleAbsolute(103f, 95f);
        document.Add(image);
    }

    /// <summary>
    /// EncodeToPNG needs a readable texture; iTextSharp then parses the PNG bytes into an image.
    /// </summary>
    Image MakeImage(Texture2D texture) {
        byte[] byteInfo = texture.EncodeToPNG();
        return iTextSharp.text.Image.GetInstance(byteInfo);
    }

    /// <summary>
    /// Attaches Demo.pdf from StreamingAssets and sends it synchronously over SSL; Send blocks and
    /// throws if delivery fails.
    /// </summary>
    [ContextMenu("send email")]
    public void SendEmail() {
        MailMessage mail = new MailMessage();
        mail.From = new MailAddress("@qq.com");        //这里写的是你的发送邮箱
        mail.To.Add("@qq.com");         //这里是对方的邮箱 
        mail.Subject = "text mail";
        mail.Body = string.Empty;
        string path = Application.streamingAssetsPath + "/Demo.pdf";
        mail.Attachments.Add(new Attachment(path));

        SmtpClient sc = new SmtpClient("smtp.qq.com");

        sc.Credentials = new System.Net.NetworkCredential("@qq.com", "SMTP_PASSWORD_PLACEHOLDER");

        sc.EnableSsl = true;

        sc.Send(mail);
    }
}
