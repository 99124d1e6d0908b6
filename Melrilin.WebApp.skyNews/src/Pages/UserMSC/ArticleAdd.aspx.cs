/*
 * Serves one form for both adding and editing an article. A non-empty articleid query value
 * selects edit mode and its absence selects add mode, and the same test picks which permission
 * (Add or Change) is required when the page loads and again when it posts back. On first load
 * Page_Load fills the style, topic, user-group and category lists before copying a stored article
 * into the controls, so the selections it sets have items to match. Submit_OnClick validates the
 * category and title, transforms the editor HTML and runs either an INSERT or an UPDATE built from
 * the controls. DownloadImages saves remote images found in the editor into the upload folder and
 * rewrites their src to the local copies.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.UI.WebControls;
using Melrilin.WebApp.skyNews.Pages.UserMSC.CUserControls;

namespace Melrilin.WebApp.skyNews.Pages.UserMSC
{
    public class ArticleAdd : basePage
    {
        //需要的控件声明
        protected HtmlEditor HtmlEditor1;
        /// <summary>
        /// Status line for save results; Page_Load hides it on every request and only
        /// Submit_OnClick shows it again.
        /// </summary>
        protected Label label1;
        protected DropDownList ClassID;               //文章分类
        protected RequiredFieldValidator Requiredfieldvalidator1;
        protected TextBox Title;                      //文章标题
        protected RequiredFieldValidator Requiredfieldvalidator2;
        protected CheckBox reMark;                    //水印添加
        protected CheckBox remarkLink;                //超链接标记
        /// <summary>
        /// Saved through mp.ConvertContent and loaded through mp.ConvertToContent; an empty value
        /// is stored as "" with imgNews set to 0.
        /// </summary>
        protected TextBox TitleImg;                   //标题图片
        protected CheckBox Headline;                  //焦点新闻
        protected CheckBox SortTop;                   //分类置顶
        protected CheckBox IndexTop;                  //首页置顶
        protected TextBox aUrl;                       //文章连接地址
        protected CheckBox imgWithMark;               //生成标题缩略图
        protected CustomValidator Customvalidator1;
        protected TextBox Summary;                    //文章描述
        protected TextBox Key;                        //关健字
        protected TextBox Author;                     //作者姓名
        protected TextBox AuthorEmail;                //作者邮箱
        protected TextBox Source;                     //信息来源
        protected TextBox SourceUrl;                  //信息来源地址
        protected ListBox permitGroups;               //限定浏览文章用户组
        protected Button Submit;                      //保存文章
        /// <summary>
        /// Carries the loaded ArticleID across postbacks; the UPDATE takes its key from here, while
        /// the add/edit choice is still read from the query string.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden articleid;
        protected DropDownList Topic;                 //文章专题
        protected DropDownList TitleCss;              //标题显示式样
        protected System.Web.UI.WebControls.ValidationSummary ValidationSummary1;
        protected System.Web.UI.WebControls.Button Button1;
        protected System.Web.UI.HtmlControls.HtmlInputHidden TopicID;
        // 在此处放置用户代码以初始化页面
        private void Page_Load(object sender, System.EventArgs e)
        {
            // Runs on postbacks too, so a message from an earlier save does not carry over into
            // the next response.
            label1.Visible = false;                 // 隐藏提示信息

            // Lists and field values are filled only on the first request; on postback the
            // controls keep the user's edits instead of being reloaded from the database.
            if(!Page.IsPostBack)
            {
                //显示文章样式选项
                DataTable MyDT = new DataTable();
                // Each option shows CssName but carries CssContent as its value, so the stored
                // TitleCss column is later matched against the style content, not its name.
                dp.CommandText = cmd["TitleCss", "SELECT"];
                MyDT = dp.DataTableSQL() ;
                for(int i=0;i<MyDT.Rows.Count;i++)
                {	
                    TitleCss.Items.Add(new ListItem(MyDT.Rows[i]["CssName"].ToString(),MyDT.Rows[i]["CssContent"].ToString()));
                }
                MyDT.Clear();

                //显示文章专题选项
                dp.CommandText = cmd["aTopic", "SELECT"];
                // MyDT now refers to the newly returned table, so the Clear above only emptied the
                // previous one.
                MyDT = dp.DataTableSQL() ;
                for(int i=0;i<MyDT.Rows.Count;i++)
                {	
                    // The topic id is the option value, which is what the TopicID column is
                    // compared with in edit mode.
                    Topic.Items.Add(new ListItem(MyDT.Rows[i]["topic"].ToString(), MyDT.Rows[i]["topicid"].ToString()));
                }
                MyDT.Clear();

                //显示用户组选项
                dp.CommandText = cmd["UserGroup", "SELECT"];
                MyDT = dp.DataTableSQL() ;
                for(int i=0;i<MyDT.Rows.Count;i++)
                {	
                    // GroupID is the option value, matched later against the stored
                    // comma-separated permitGroups string.
                    permitGroups.Items.Add(new ListItem(MyDT.Rows[i]["GroupName"].ToString(), MyDT.Rows[i]["GroupID"].ToString()));
                }
                MyDT.Clear();
                MyDT.Dispose();

                //显示文章分类
                ci.GetClassDropDownListOptions(ClassID,"","EnableAdd = 1");

                //不存在参数,执行添加操作...
                if(!user.CheckVariable(Request.QueryString["articleid"]))
                {
                    //增加控件权限验证,没有权限转向错误页面
                    if(!power.GPB("Add"))
                    {
                        // Returns after the lists are filled but before the button text and author
                        // default are set.
                        strError.Add(lang["sharePage", "denyViewErrorInfo"]);
                        return;
                    }
                    Submit.Text = " 添 加 " ;
                    // bool.Parse throws if the imgWithMark setting is missing or is not True or
                    // False.
                    imgWithMark.Visible = bool.Parse(config["imgWithMark"]);
                    // New articles default the author to the current user's id.
                    Author.Text = user.userID ;
                    return;
                }
                //存在参数,执行修改模块
                else
                {
                    //增加控件权限验证,没有权限转向错误页面
                    if(!power.GPB("Change"))
                    {
                        strError.Add(lang["sharePage", "denyViewErrorInfo"]);
                        return;
                    }

                    Submit.Text = " 修 改 ";
                    imgWithMark.Visible = bool.Parse(config["imgWithMark"]);

                    //取得文章信息
                    dp.CommandText = cmd["Article", "SELECT_INDEX"];
                    // The raw query value is passed as a named parameter; the earlier
                    // CheckVariable test only established that it is present.
                    dp.Parameter.Add("ArticleID",Request.QueryString["articleid"]);
                    MyDT = dp.DataTableSQL();
                    // With no matching row the controls stay empty, yet a later submit still takes
                    // the edit branch because the query string is unchanged.
                    if(MyDT.Rows.Count == 0)
                    {
                        strError.Add("您所操作的记录不存在！");
                        return;
                    }
					
                    //生成页面
                    articleid.Value	= MyDT.Rows[0]["ArticleID"].ToString();
                    Title.Text      = MyDT.Rows[0]["Title"].ToString();
                    // Stored HTML goes through mp.ConvertToContent on the way in, while
                    // Submit_OnClick applies mp.ConvertContent on the way out.
                    HtmlEditor1.Value = mp.ConvertToContent(MyDT.Rows[0]["HtmlContent"].ToString(),config);
                    TitleImg.Text = mp.ConvertToContent(MyDT.Rows[0]["TitleImg"].ToString(),config);
                    // Selects the whole image path when the box gets focus, so it can be copied or
                    // replaced in one step.
                    TitleImg.Attributes["onfocus"]="this.select()";
                    // Only the string "1" checks a box; "0", any other value and a DB null (empty
                    // string) all leave it unchecked.
                    Headline.Checked= MyDT.Rows[0]["headline"].ToString()=="1"?true:false;
                    SortTop.Checked = MyDT.Rows[0]["sortTop"].ToString()=="1"?true:false;
                    IndexTop.Checked = MyDT.Rows[0]["indexTop"].ToString()=="1"?true:false;
                    aUrl.Text = MyDT.Rows[0]["aUrl"].ToString();
                    Summary.Text = MyDT.Rows[0]["summary"].ToString();
                    Key.Text = MyDT.Rows[0]["nkey"].ToString();
                    Author.Text = MyDT.Rows[0]["author"].ToString();
                    AuthorEmail.Text = MyDT.Rows[0]["authorEmail"].ToString();
                    Source.Text = MyDT.Rows[0]["SourceFrom"].ToString();
                    SourceUrl.Text = MyDT.Rows[0]["sourceUrl"].ToString();
                    // Marks exactly the item whose value equals the stored ClassID and clears the
                    // rest; if none matches, no item is marked and the list shows its first entry.
                    for(int i = 0;i < ClassID.Items.Count;i ++)
                    {
                        if(ClassID.Items[i].Value == MyDT.Rows[0]["ClassID"].ToString())
                            ClassID.Items[i].Selected = true;
                        else
                            ClassID.Items[i].Selected = false;
                    }

                    // Matches the stored TitleCss against the option values, which hold
                    // CssContent.
                    for(int i = 0;i < TitleCss.Items.Count; i ++)
                    {
                        if(TitleCss.Items[i].Value == MyDT.Rows[0]["TitleCss"].ToString())
                            TitleCss.Items[i].Selected = true;
                        else
                            TitleCss.Items[i].Selected = false;
                    }

                    // Same single-selection match, against the stored TopicID.
                    for(int i = 0;i < Topic.Items.Count; i ++)
                    {
                        if(Topic.Items[i].Value == MyDT.Rows[0]["TopicID"].ToString())
                            Topic.Items[i].Selected = true;
                        else
                            Topic.Items[i].Selected = false;
                    }

                    for(int i = 0;i < permitGroups.Items.Count; i ++)
                    {
                        // A ListBox allows several selections: each group is selected when InArray
                        // finds its GroupID in the stored permitGroups text split on commas.
                        permitGroups.Items[i].Selected = Melrilin.Strings.Function.InArray(permitGroups.Items[i].Value, MyDT.Rows[0]["permitGroups"].ToString(), ',');
                    }
                    // The watermark and link flags follow the same rule, where only "1" means
                    // checked.
                    reMark.Checked = MyDT.Rows[0]["remark"].ToString()=="1"?true:false;
                    remarkLink.Checked = MyDT.Rows[0]["remarkLink"].ToString()=="1"?true:false;
                }
            }
        }

        /// <summary>
        /// InitializeComponent must run before base.OnInit so that Page_Load is attached to Load
        /// before the page lifecycle continues.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            base.OnInit(e);
        }
        
        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {    
            this.Load += new System.EventHandler(this.Page_Load);
        }

        //保存按钮提交操作方法
        protected void Submit_OnClick(object sender, System.EventArgs e)
        {   
            // The permission check in Page_Load runs only on the first request, so every postback
            // has to check again here.
            if(!HasEditPower())
            {
                strError.Add(lang["sharePage","denyViewErrorInfo"]);
                return;
            }
            // Both values are read before validation; the title is trimmed so that a title of only
            // spaces counts as missing.
            string cid = this.ClassID.SelectedValue;                //取得文章分类
            string txt_title = this.Title.Text.Trim() ;             //取得文章标题
            //对标题和内容进行验证
            if(!user.CheckVariable(cid))
            {
                strError.Add("对不起，您没有选择新闻的分类");
            }
            if(!user.CheckVariable(txt_title))
            {
                strError.Add("请填写标题");
            }
            // Both messages are collected first so the user sees every missing field at once;
            // nothing is saved and label1 stays hidden.
            if(strError.Count>0)
            {
                return;
            }
            string content,textContent,titleImg;
            // The mode is chosen again from the query string, in the same way as HasEditPower.
            if(!user.CheckVariable(Request.QueryString["articleid"])) //不存在参数,执行添加操作
            {
                content = HtmlEditor1.Value;
                // TextContent is derived from the editor HTML before mp.ConvertContent rewrites
                // it.
                textContent = Melrilin.Strings.Function.convertText(content);
                content = mp.ConvertContent(content,config);
                titleImg = "";
                // With no title image, conversion is skipped, so titleImg stays "" and imgNews
                // becomes 0.
                if(TitleImg.Text != "")
                {
                    titleImg = mp.ConvertContent(TitleImg.Text,config) ;
                }

                //设置添加参数
                dp.CommandText = cmd["Article", "INSERT"];
                dp.Parameter.Add("Title",this.Title.Text);
                dp.Parameter.Add("ClassID",this.ClassID.SelectedValue);
                dp.Parameter.Add("TitleCss",this.TitleCss.SelectedValue);
                dp.Parameter.Add("HtmlContent",content);
                dp.Parameter.Add("TextContent",textContent);
                dp.Parameter.Add("Nkey",this.Key.Text);
                // Only the INSERT sets Addtime, as the server's local time formatted by the
                // current culture; edits keep the original time.
                dp.Parameter.Add("Addtime",System.DateTime.Now.ToString());
                dp.Parameter.Add("Headline",this.Headline.Checked?1:0);
                dp.Parameter.Add("imgNews",titleImg!=""?1:0);
                dp.Parameter.Add("titleImg",titleImg);
                dp.Parameter.Add("TopicID",this.Topic.SelectedValue);
                dp.Parameter.Add("Summary",this.Summary.Text);
                dp.Parameter.Add("permitGroups",user.ListBox_SelectedValues(permitGroups));
                // A new article records the current user as both adder and checker, while the
                // UPDATE changes only CheckUserID.
                dp.Parameter.Add("AddUserID",user.userID);
                dp.Parameter.Add("CheckUserID",user.userID);
                dp.Parameter.Add("aUrl",this.aUrl.Text);
                dp.Parameter.Add("Author",this.Author.Text);
                dp.Parameter.Add("SourceFrom",this.Source.Text);
                dp.Parameter.Add("AuthorEmail",this.AuthorEmail.Text);
                dp.Parameter.Add("SourceUrl",this.SourceUrl.Text);
                dp.Parameter.Add("sortTop",this.SortTop.Checked?1:0);
                dp.Parameter.Add("indexTop",this.IndexTop.Checked?1:0);
                dp.Parameter.Add("remark",this.reMark.Checked?1:0);
                dp.Parameter.Add("remarkLink",this.remarkLink.Checked?1:0);
                // Success means exactly one affected row; any other count is reported as a
                // failure.
                if(dp.NonQuerySQL() == 1)
                {	
                    label1.Text = "文章 “" + Title.Text + "” 添加成功";
                    label1.ForeColor = Color.BlueViolet;
                    // Clears only some fields, so the category, flags, author, source fields and
                    // editor content carry over to the next article.
                    ResetAdd();
                }
                else
                {
                    label1.Text = "文章 “" + Title.Text + "” 添加失败...";
                    label1.ForeColor = Color.Red;
                }
            }
            else //存在参数,执行修改操作
            {
                content = HtmlEditor1.Value;
                textContent = Melrilin.Strings.Function.convertText(content);
                content = mp.ConvertContent(content,config) ;
                titleImg = "" ;
                if(TitleImg.Text != "")
                {
                    titleImg = mp.ConvertContent(TitleImg.Text,config) ;
                }

                //设置修改信息参数
                dp.CommandText = cmd["Article", "UPDATE"];
                dp.Parameter.Add("Title",this.Title.Text);
                dp.Parameter.Add("ClassID",this.ClassID.SelectedValue);
                dp.Parameter.Add("TitleCss",this.TitleCss.SelectedValue);
                dp.Parameter.Add("HtmlContent",content);
                dp.Parameter.Add("TextContent",textContent);
                dp.Parameter.Add("Nkey",this.Key.Text);
                dp.Parameter.Add("Headline",this.Headline.Checked?1:0);
                dp.Parameter.Add("imgNews",titleImg!=""?1:0);
                dp.Parameter.Add("titleImg",titleImg);
                dp.Parameter.Add("TopicID",this.Topic.SelectedValue);
                dp.Parameter.Add("Summary",this.Summary.Text);
                dp.Parameter.Add("permitGroups",user.ListBox_SelectedValues(permitGroups));
                dp.Parameter.Add("CheckUserID",user.userID);
                dp.Parameter.Add("aUrl",this.aUrl.Text);
                dp.Parameter.Add("Author",this.Author.Text);
                dp.Parameter.Add("SourceFrom",this.Source.Text);
                dp.Parameter.Add("AuthorEmail",this.AuthorEmail.Text);
                dp.Parameter.Add("SourceUrl",this.SourceUrl.Text);
                dp.Parameter.Add("sortTop",this.SortTop.Checked?1:0);
                dp.Parameter.Add("indexTop",this.IndexTop.Checked?1:0);
                dp.Parameter.Add("remark",this.reMark.Checked?1:0);
                dp.Parameter.Add("remarkLink",this.remarkLink.Checked?1:0);
                // The row to update comes from the hidden field filled when the article was
                // loaded, not from the query string.
                dp.Parameter.Add("ArticleID",this.articleid.Value);

                //提交操作
                if(dp.NonQuerySQL() == 1)	
                {
                    label1.Text = "文章 “" + Title.Text + "” 修改成功";
                    label1.ForeColor = Color.BlueViolet;
                }
                else           
                {
                    label1.Text = "文章 “" + Title.Text + "” 修改失败...";
                    label1.ForeColor = Color.Red;
                }
            }
            // Reached after either branch of the save, so the label shows whichever result was
            // set; the early returns above leave it hidden.
            label1.Visible = true;
        }

        //下载远程图片
        protected void DownloadImages(object sender, System.EventArgs e)
        {
            if(!HasEditPower())
            {
                strError.Add(lang["sharePage","denyViewErrorInfo"]);
                return;
            }
            // The whole download is skipped unless the autoDownImg setting parses as true; a
            // missing setting makes bool.Parse throw.
            if(bool.Parse(this.config["autoDownImg"]))
            {
                string content = HtmlEditor1.Value;		//得到编辑器内容
                // GetImgFileUrl collects the image addresses from the current editor HTML.
                System.Collections.ArrayList list = Melrilin.Strings.Function.GetImgFileUrl(content);
                int n = 0;	//已下载的远程文件数
                for(int i=0; i<list.Count; i++)
                {
                    // new Uri throws UriFormatException for a relative or malformed address.
                    Uri myUri = new Uri(list[i].ToString()) ;
                    string webdomain =  myUri.Host; 		//得到远程文件域名
                    // Images whose host appears in the comma-separated noDownDomains setting are
                    // left pointing at their remote address.
                    if(!Melrilin.Strings.Function.InArray(webdomain,this.config["noDownDomains"],','))
                    {
                        string fname = Melrilin.Strings.Function.GetFileName(list[i].ToString());	//取得文件名
                        // The extension is lowercased without its dot and checked against the
                        // pipe-separated uploadType list, so "photo.JPG" is tested as "jpg".
                        if(!Melrilin.Strings.Function.InArray(System.IO.Path.GetExtension(fname).TrimStart('.').ToLower(), this.config["uploadType"], '|')) continue;	//只保存允许上传的类型
                        string filepath = this.user.UploadSavePath ;	//取得文件保存路径
                        string day = System.DateTime.Now.ToString("yyyyMMdd") ;
                        // Files go into one folder per user and day, as "<encoded
                        // userID>/<yyyyMMdd>/", under both the physical save path and the web
                        // path.
                        string filedir = string.Format("{0}/{1}/",Server.UrlEncode(user.userID),day) ;
                        string fpath = filepath + filedir ;
                        string wpath = this.mp.GetWebFilePath(config) + filedir ;
                        // The physical path keeps the raw file name, while the web address uses
                        // the URL-encoded name.
                        string path = fpath + fname ;
                        string wfilename = wpath + Server.UrlEncode(fname) ;
                        bool ok = Melrilin.WebApp.Utility.WebUtility.RemoteGetFile(list[i].ToString(),path);		//下载远程图片到服务器
                        // A failed download leaves that image's src unchanged and is not counted.
                        if(!ok) continue;
                        if(this.imgWithMark.Checked)
                        {
                            // The watermark is drawn onto the saved file, using markImgSrc
                            // resolved under basePath and the markImgAlign setting.
                            Melrilin.WebApp.Utility.WebGDI.ImageMark(path, Melrilin.Strings.Function.GetRealFile(this.basePath+this.config["markImgSrc"]),this.config["markImgAlign"]);
                        }
                        // Replace changes every occurrence of this address in the content, so
                        // repeated uses of one image all point to the local copy.
                        content = content.Replace(myUri.ToString(), wfilename);								//替换原远程图片的src
                        n++;
                    }
                }
                // The editor is updated only when at least one image was saved; otherwise the
                // content is left as it was.
                if(n > 0)
                {
                    HtmlEditor1.Value = content;
                    this.user.MessageShow("下载完成 "+n+" 张图片!", this.Page);
                }
                else
                {
                    this.user.MessageShow("错误：0 张图片被下载!", this.Page);
                }
            }
        }


        //添加需要 Add 权限，修改需要 Change 权限
        private bool HasEditPower()
        {
            // Uses the same query-string test as the add/edit branches, so the permission demanded
            // always matches the operation the page performs.
            return power.GPB(user.CheckVariable(Request.QueryString["articleid"]) ? "Change" : "Add");
        }

        //重置添加
        private void ResetAdd()
        {
            // Clears the title, title image, link, summary, keywords and topic selection after a
            // successful add, for entering the next article.
            Title.Text = "";              //文章标题
            TitleImg.Text = "";
            Topic.SelectedItem.Selected = false;
            aUrl.Text = "";
            Summary.Text = "";
            Key.Text = "";
        }

        private void Button2_Click(object sender, System.EventArgs e)
        {
            string content = HtmlEditor1.Value;
            System.Collections.ArrayList list = Melrilin.Strings.Function.GetImgFileUrl(content);
            for(int i=0; i<list.Count; i++)
            {				
            }
        }
    }
}
