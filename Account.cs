/*
 * Account kinds and player gender; TYPE1 is pinned to 11, leaving 6–10 unnamed.
 */
using UnityEngine;

public enum AccountType{
	ANONYMOUS,
	REGISTERED,
	SINA_WEIBO,
	QQ,
	QQ_WEIBO,
	ND91,
	TYPE1=11,
	TYPE2,
	TYPE3,
	TYPE4,
	TYPE5,
	TYPE6,
	TYPE7,
	TYPE8,
	TYPE9,
	TYPE10
}

public enum Gender{
	UNKNOW,
	MALE,
	FEMALE
}
