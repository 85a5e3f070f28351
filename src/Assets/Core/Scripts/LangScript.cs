using UnityEngine;

/// <summary>
/// All player-facing text lives here as const strings, and callers compile these values in
/// directly. Entries with a capital X are templates. Callers fill them with Replace("X", value),
/// which swaps every capital X, so a template must hold exactly one.
/// </summary>
public class LangScript
{
	
	/// <summary>
	/// 供联系的QQ或者微信
	/// </summary>
	public const string CONTACT_WAY = "QQ:123456789";
	
	/// <summary>
	/// 金币不足
	/// </summary>
	public const string NO_MONEY  = "金币不足！";
	
	/// <summary>
	/// 钻石不足
	/// </summary>
	public const string NO_DAIMOND = "钻石不足！";
	
	/// <summary>
	/// 体力不足
	/// </summary>
	public const string NO_POWER_TO_PLAYER = "体力不足！";
	
	/// <summary>
	/// 资源不足
	/// </summary>
	public const string NO_RESOURCE = "资源不足";
	
	/// <summary>
	/// 背包空间不足
	/// </summary>
	public const string NO_SPACE_PROP = "道具栏空间不足!";

	/// <summary>
	/// Shown when the ore (mine) bag is full. NO_SPACE_PROP covers the item bag.
	/// </summary>
	public const string NO_SPACE_MINE = "矿石栏空间不足!";
	
	/// <summary>
	/// 玩家需要休息
	/// </summary>
	public const string NO_LIFE_TO_PLAYER = "你需要更多的休息！";
	
	/// <summary>
	/// 出售成功
	/// </summary>
	public const string SELL_SUCCESS = "出售成功！";
	
	/// <summary>
	/// 购买成功
	/// </summary>
	public const string BUY_SUCCESS = "购买成功!";
	
	/// <summary>
	/// 回到地面的提示
	/// </summary>
	public const string BACK_TO_SURFACE = "X 秒后回到地面！";
	
	/// <summary>
	/// 离开挑战关卡的提示
	/// </summary>
	public const string LEVE_DEKARON = "X 秒后离开挑战关卡！";
	
	/// <summary>
	/// 离开竞技关卡的提示
	/// </summary>
	public const string LEVE_JJC = "X 秒后离开竞技关卡！";
	
	/// <summary>
	/// 在无尽关卡不能使用的提示
	/// </summary>
	public const string CAN_NOT_USE_IN_ENDLESS = "无尽关卡不能使用！";
	
	/// <summary>
	/// 在挑战关卡不能使用的提示
	/// </summary>
	public const string CAN_NOT_USE_IN_DEKARON = "挑战关卡不能使用！";
	
	/// <summary>
	/// 在竞技关卡不能使用的提示
	/// </summary>
	public const string CAN_NOT_USE_IN_JJC = "竞技关卡不能使用！";
	
	/// <summary>
	/// 解锁事件
	/// </summary>
	public const string UNLOCK_EVENT = "X 解锁";
	
	
	public const string NOTHING_HAPENDED = "看起来什么也没有发生！";
	public const string TRANSFER_HAPENDED1 = "头好晕！";
	public const string TRANSFER_HAPENDED2 = "哇塞！！";
	public const string TRANSFER_HAPENDED3 = "好酷！！";
	public const string TRANSFER_HAPENDED4 = "飞一般的感觉！";
	public const string TRANSFER_HAPENDED5 = "哎呀！妈呀！";
	public const string TO_EXCHANGE_MONEY = "换金币";
	public const string TO_BUY_DIAMOND = "买钻石";
	/// <summary>
	/// X is replaced with the name of the attribute that was upgraded.
	/// </summary>
	public const string GROW_UPGRADE_SUCCESS = "X 等级提升!";
	public const string GO_LEFT_TO_SEARCH = "我应该去左边看看！";
	public const string GO_RIGHT_TO_SEARCH = "我应该去右边看看！";
	public const string GO_UP_TO_SEARCH = "我应该去上面看看！";
	public const string GO_DOWN_TO_SEARCH = "我应该去下面看看！";
	public const string OPEN_CHEST_GAIN_MONEY = "运气还行！";
	public const string OPEN_CHEST_GAIN_DAIMOND = "太棒了！";
	public const string JJC_TITLE = "竞 技";
	public const string DEKARON_TITLE = "挑 战";
	public const string JJC_DEC = "你确定要中途放弃这次竞技比赛吗？";
	public const string DEKARON_DEC = "你确定要中途放弃这次挑战吗？";
	public const string JJC_FIRE_OK = "弹药上膛！";
	public const string JJC_FIRE_ERROR_PLACE = "这个要运到自己的基地！";
	public const string JJC_BOOM_OK = "爆炸咯！！";
	public const string JJC_BOOM_ERROR_PLACE = "这个要运到敌人的基地！";
	/// <summary>
	/// X sits directly against the text with no spaces. Replace still finds it, but adding another
	/// capital X would also be replaced.
	/// </summary>
	public const string JJC_UPGRADE_MMR = "达到X晋级";
	public const string JJC_WIN_MONEY_DEC = "此段位获胜将获得大量金币";
	public const string JJC_WIN_DAIMOND_DEC = "此段位获胜将获得大量钻石";
	public const string JJC_BASE_BE_DESTROYED = "我方村庄已被摧毁！";
	public const string JJC_BASE_BE_ATTACKED = "我方村庄受到了攻击！";
	
	public const string REWARD_JJC_TITLE = "竞技奖励";
	public const string REWARD_DEKARON_TITLE = "挑战奖励";
	public const string REWARD_BOX_TITLE = "宝箱奖励";
	public const string REWARD_SIGN_TITLE = "签到奖励";
	public const string REWARD_RECHARGE_TITLE = "充值获得";
	public const string REWARD_TROPHY_TITLE = "成就奖励";
	public const string REWARD_TASK_TITLE = "任务奖励";
	public const string REWARD_EXCHANGE_TITLE = "兑换奖励";
	public const string REWARD_RANK_TITLE = "排行奖励";
	public const string WECHAT_REWARDS = "分享奖励";
	public const string SHOP_BUY_TITLE = "商店购买";
	public const string NEED_NOT_CURE = "你不需要治疗！";
	public const string SHOP_ALL_PAGE_HAS_BUYED = "所有礼包都已购买过了！";
	public const string SHOP_PAGE_ONE = "会员权益";
	public const string SHOP_PAGE_TWO = "老鸟进阶包";
	public const string SHOP_PAGE_THREE = "至尊豪华包";
	
	public const string EXCHANGE_CODE_ERROR = "错误的兑换码";
	public const string EXCHANGE_CODE_INVALID = "无效的兑换码";
	
	public const string RANK_ORDER_POINTS = "--您的成绩--";
	public const string RANK_REWARDS_COLLECT = "已领";
	public const string RANK_DEFICIENCY = "排名超过才能领取";
	
	public const string ERROR_SIGN_LV = "错误的签到等级！";
	public const string MAX_DEKARON_LV = "已达最大挑战等级！";
	public const string LOOK_FORWARD_TO = "后续关卡,敬请期待！";
	public const string DEKARON_UNLOCK_SUCCESS = "恭喜你,解锁成功！";
	
	
	/// <summary>
	/// X is replaced with the name of the achievement.
	/// </summary>
	public const string TROPHY_SUCCESS = "X 成就达成";
	public const string ENDLESS_LEVEL = "无尽关卡";
	public const string GO_GO_GO = "不断前进！";
	/// <summary>
	/// X is replaced with the new record value.
	/// </summary>
	public const string ENDLESS_NEW_RECODES = "新记录：X";//新纪录 X
	/// <summary>
	/// 退出
	/// </summary>
	public const string LB_BTN_EXIT = "退 出";
	/// <summary>
	/// 进入
	/// </summary>
	public const string LB_BTN_ENTER = "进 入";
	/// <summary>
	/// 取消
	/// </summary>
	public const string LB_BTN_CANCEL = "取 消";
	/// <summary>
	/// 确定
	/// </summary>
	public const string LB_BTN_OK = "确 定";
	/// <summary>
	/// 点击关闭
	/// </summary>
	public const string LB_BTN_CLICK_CLOSE = "点击关闭";
	/// <summary>
	/// 关闭
	/// </summary>
	public const string LB_BTN_CLOSE = "关 闭";
	/// <summary>
	/// 提交
	/// </summary>
	public const string LB_BTN_SUBMIT = "提 交";
	
	/// <summary>
	/// 复 活
	/// </summary>
	public const string LB_BTN_RESURGE = "复 活";
	
	/// <summary>
	/// 背包
	/// </summary>
	public const string LB_BAG_TITLE = "背包";
	/// <summary>
	/// 合计
	/// </summary>
	public const string LB_BAG_TOTAL = "总计：";
	/// <summary>
	/// 出售
	/// </summary>
	public const string LB_BAG_SELL = "出售";
	/// <summary>
	/// 道具
	/// </summary>
	public const string LB_BAG_PROPS = "道具";
	/// <summary>
	/// 矿石
	/// </summary>
	public const string LB_BAG_MINIE = "矿石";
	/// <summary>
	/// 商城
	/// </summary>
	public const string LB_BTN_MALL = "商城";
	/// <summary>
	/// 商店
	/// </summary>
	public const string LB_SHOP_TITLE = "商店";
	/// <summary>
	/// 充值
	/// </summary>
	public const string LB_SHOP_RECHARGE = "充值";
	/// <summary>
	/// 后特权失效
	/// </summary>
	public const string LB_SHOP_VIPEX = "后特权失效";
	/// <summary>
	/// 免费
	/// </summary>
	public const string LB_SHOP_FREE = "免 费";
	/// <summary>
	/// 最大
	/// </summary>
	public const string LB_POP_MAX = "最大";
	/// <summary>
	/// 花费
	/// </summary>
	public const string LB_POP_COST = "花费：";
	/// <summary>
	/// 属性升级
	/// </summary>
	public const string LB_GROW_TITLE = "属性升级";
	/// <summary>
	/// 升级
	/// </summary>
	public const string LB_GROW_UPGRADE = "升级";
	/// <summary>
	/// 回主界面
	/// </summary>
	public const string LB_PAUSE_HOME = "回主界面";
	/// <summary>
	/// 读档界面
	/// </summary>
	public const string LB_PAUSE_LOAD = "读取存档";
	/// <summary>
	/// 音效开关文本
	/// </summary>
	public const string LB_PAUSE_OPEN = "开启音效";
	/// <summary>
	/// Forms the sound toggle label together with LB_PAUSE_OPEN. Keep the two in step.
	/// </summary>
	public const string LB_PAUSE_CLOSE = "关闭音效";
	/// <summary>
	/// 活动兑换
	/// </summary>
	public const string LB_PAUSE_ACT = "活动兑换";
	/// <summary>
	/// QQ
	/// </summary>
	public const string LB_PAUSE_QQ = "联系我们";
	/// <summary>
	/// 暂停
	/// </summary>
	public const string LB_PAUSE_TITLE = "暂停";
	/// <summary>
	/// 成就
	/// </summary>
	public const string LB_TROPHY_TITLE = "成就";
	
	/// <summary>
	/// 活动
	/// </summary>
	public const string LB_ACT_TITLE = "活动兑换";
	/// <summary>
	/// 点击输入
	/// </summary>
	public const string LB_ACT_WRITE = "点击输入";
	/// <summary>
	/// 宝箱
	/// </summary>
	public const string LB_CHEST_TITLE = "发现宝物";
	/// <summary>
	/// 开启宝箱花费高级钥匙数
	/// </summary>
	public const string LB_CHEST_COST = "花费";
	/// <summary>
	/// 发现宝物袋
	/// </summary>
	public const string LB_CHEST_FIND = "发现宝物袋";
	/// <summary>
	/// 开启
	/// </summary>
	public const string LB_CHEST_OPEN = "果断打开";
	/// <summary>
	/// 丢弃
	/// </summary>
	public const string LB_CHEST_THROW = "残忍丢弃";
	/// <summary>
	/// 打开有机率获得大量
	/// </summary>
	public const string LB_CHEST_DEC = "打开有机率获得大量";
	
	/// <summary>
	/// 竞技模式
	/// </summary>
	public const string LB_JJC_TITLE = "竞技模式";
	/// <summary>
	/// 排位
	/// </summary>
	public const string LB_JJC_RANK = "排位";
	/// <summary>
	/// 积分
	/// </summary>
	public const string LB_JJC_MMR = "积分：";
	/// <summary>
	/// 对战
	/// </summary>
	public const string LB_JJC_FIGHT = "对战";
	/// <summary>
	/// 获胜奖励
	/// </summary>
	public const string LB_JJC_WIN_DEC = "获胜奖励:";
	/// <summary>
	/// 分享
	/// </summary>
	public const string LB_GIFT_LOOK = "分享";
	
	/// <summary>
	/// 挑战关卡
	/// </summary>
	public const string LB_DEKARON_TITLE = "挑战关卡";
	/// <summary>
	/// 签到
	/// </summary>
	public const string LB_SIGN_REWARD = "签到奖励";
	/// <summary>
	/// 已通关
	/// </summary>
	public const string LB_DEKARON_LVMAX = "已通关";
	/// <summary>
	/// 达到  X  级解锁
	/// </summary>
	public const string LB_DEKARON_UNLOCK_LV = "达到  X  级解锁";
	/// <summary>
	/// 或
	/// </summary>
	public const string LB_DEKARON_OR = "或";
	/// <summary>
	/// 花费
	/// </summary>
	public const string LB_DEKARON_COST = "花费";
	/// <summary>
	/// 解锁
	/// </summary>
	public const string LB_DEKARON_UNLOCK = "解锁";
	
	
	/// <summary>
	/// These lines are display text only. Nothing here holds a price or an amount.
	/// </summary>
	public const string LB_PD1_DEC = "内含少量钻石";
	public const string LB_PD2_DEC = "内含中量钻石";
	public const string LB_PD2_OFF = "7.5折";
	public const string LB_PD3_DEC = "内含大量钻石";
	public const string LB_PD3_OFF = "6.6折";
	
	public const string LB_PD4_OFF = "4折";
	public const string LB_PD5_OFF = "3.3折";
	public const string LB_PD6_OFF = "2.8折";
	public const string LB_PD7_OFF = "0.4折";
	public const string LB_PD8_OFF = "0.7折";
	public const string LB_PD9_OFF = "1.3折";
	
	
	public const string LB_PD_VIP_DEC = "所有道具免费";
	public const string LB_PD_VIP_DAY = "小时";
	public const string LB_PD7_LIMIT = "购买后每月可领取一次";
	public const string LB_PD7_VIP = "所有道具免费 1 小时";
	public const string LB_PD7_D  = "内含钻石";
	public const string LB_PD7_M = ",金币";
	/// <summary>
	/// X is replaced with the price amount, so the currency sign stays in front of it.
	/// </summary>
	public const string LB_PD_UNIT_SHOW = "￥X";
	/// <summary>
	/// 排行榜
	/// </summary>
	public const string LB_RANK_TITLE = "排行榜";
	/// <summary>
	/// 当前世界排名
	/// </summary>
	public const string LB_RANK_CURRENT = "当前世界排名：";
	/// <summary>
	/// 玩家名称
	/// </summary>
	public const string LB_RANK_PLAYERNAME = "玩家名称";
	/// <summary>
	/// 最高记录
	/// </summary>
	public const string LB_RANK_PLAYERRECORD = "最高记录";
	/// <summary>
	/// 排名奖励
	/// </summary>
	public const string LB_RANK_REWARD = "排名奖励";
	
	/// <summary>
	/// 无尽关卡
	/// </summary>
	public const string LB_ENDLESS_TITLE = "无尽关卡";
	/// <summary>
	/// 最好成绩
	/// </summary>
	public const string LB_ENDLESS_BEST_RECORD = "最好成绩;";	
	
	public const string SAY_HI = "你好！朋友！";
	
	/// <summary>
	/// 友情提示
	/// </summary>
	public const string FRIENDLY_REMINDER = "友情提示";
	
	/// <summary>
	/// 新手教学不需要使用
	/// </summary>
	public const string CAN_NOT_USE_IN_JJC_GUID = "教学关卡不需要使用！";
	
	/// <summary>
	/// 在地面 不能使用
	/// </summary>
	public const string CAN_NOT_USE_IN_SURFACE = "地面不能使用！";
	
	/// <summary>
	/// 进入无尽关卡的 计时任务 给背包添加道具
	/// </summary>
	public const string TIMER_TASK_BEGIN = "计时任务开始！";
	
	/// <summary>
	/// 在进入竞技的时候 背包空间不足的提示
	/// </summary>
	public const string JJC_BAG_EMPTY_TIPS = "背包道具不满，胜率不高哦！赶紧去商店补充道具吧！";
	
	/// <summary>
	/// 新手教学
	/// </summary>
	public const string LB_JJC_GUID = "新手教学";
	
	/// <summary>
	/// 背包里有物品情况下 直接开打
	/// </summary>
	public const string LB_BTN_ENTER_JJC = "直接开打";
	
	/// <summary>
	/// 背包里物品不满 去商店扩大背包
	/// </summary>
	public const string LB_BTN_ENTER_SHOP = "前往商店";
	
	/// <summary>
	/// 矿坑
	/// </summary>
	public const string LB_CAVE_TITLE_NAME = "矿 坑";
	
	/// <summary>
	/// 不能在矿坑中使用
	/// </summary>
	public const string CAN_NOT_USE_IN_CAVE = "矿坑中不能使用！";
	
	/// <summary>
	/// 确定要退出矿坑
	/// </summary>
	public const string CAVE_DEC = "你确定要现在退出矿坑探险吗？";
	
	/// <summary>
	/// 矿坑最高记录
	/// </summary>
	public const string LB_CAVE_BEST_RECORD = "最高收入;";
	
	/// <summary>
	/// 新纪录
	/// </summary>
	public const string NEW_CAVE_BEST_RECORD = "矿坑最高收入刷新; X";
	
	/// <summary>
	/// 矿坑次数不足
	/// </summary>
	public const string CAVE_NO_POWER = "矿坑进入次数不足！";
	
	/// <summary>
	/// 升阶
	/// </summary>
	public const string GO_ADVANCED = "升 阶";
	
	/// <summary>
	/// 升级
	/// </summary>
	public const string GO_UPGRADE = "升 级";
	
	/// <summary>
	/// 属性升阶
	/// </summary>
	public const string LB_ADVANCED_TITLE = "属性升阶";
	
	/// <summary>
	/// 已达最大阶
	/// </summary>
	public const string LB_ADVANCED_MAX = "已达最高品阶";
	
	/// <summary>
	/// 升级到了
	/// </summary>
	public const string GROW_ADVANCED_SUCCESS = "升级到 X!";
	
	/// <summary>
	/// 已达最大级
	/// </summary>
	public const string LB_GROW_MAX = "已达最高等级!";
	
	/// <summary>
	/// 不满足条件
	/// </summary>
	public const string MUST_USE_HIGHT_EQUIP = "需要 X!";
	
	/// <summary>
	/// Unlike most messages here, this one has no summary.
	/// </summary>
	public const string NEED_MORE_POWER = "能量不足!";
	
	/// <summary>
	/// 升级的属性奖励
	/// </summary>
	public const string REWARD_ADVANCED_TITLE = "进阶成功";
	
	/// <summary>
	/// 弹药类型的防御
	/// </summary>
	public const string WITHSTAND = "抵挡";
	
	/// <summary>
	/// 米
	/// </summary>
	public const string M = " 米";
	
	/// <summary>
	/// 丢弃
	/// </summary>
	public const string LB_DROP = "丢弃";
	/// <summary>
	/// 点击退出
	/// </summary>
	public const string LB_EXIT = "退出";
	
	/// <summary>
	/// 没有目标
	/// </summary>
	public const string NO_TARGET = "没有目标";
	
	/// <summary>
	/// 微信朋友圈分享成功
	/// </summary>
	public const string WE_CHATMOMENTS = "分享成功";
	
	/// <summary>
	/// 领取按钮灰掉的文本标识
	/// </summary>
	public const string ONGET_LIBAO = "已领取";
	/// <summary>
	/// Pairs with ONGET_LIBAO for the two states of a claim button.
	/// </summary>
	public const string ONGET_NOT = "未领取";
	
}
